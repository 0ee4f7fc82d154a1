/*
 * Edits whether the schedule is enabled. The check box writes ScheduleWizardData.Enabled on every
 * change, and UpdateView loads the value into it.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	/// <summary>
	/// Whether the agent runs the schedule.
	/// </summary>
	internal class OptionsPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private CheckBox checkEnabled;

		private void InitializeComponent()
		{
			this.checkEnabled = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// checkEnabled
			//
			this.checkEnabled.AutoSize = true;
			this.checkEnabled.Location = new System.Drawing.Point(3, 3);
			this.checkEnabled.Name = "checkEnabled";
			this.checkEnabled.TabIndex = 0;
			this.checkEnabled.Text = "&Enable this schedule (the agent runs it at its times)";
			//
			// OptionsPageView
			//
			this.Controls.Add(this.checkEnabled);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "OptionsPageView";
			this.Size = new System.Drawing.Size(470, 306);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public OptionsPageView(ScheduleWizardData data)
		{
			InitializeComponent();
			_Data = data;
			checkEnabled.CheckedChanged += (s, e) => _Data.Enabled = checkEnabled.Checked;
		}

		public void UpdateView()
		{
			checkEnabled.Checked = _Data.Enabled;
		}
	}
}
