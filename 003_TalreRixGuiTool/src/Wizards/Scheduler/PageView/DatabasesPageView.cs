/*
 * Lists the server's databases with check boxes and keeps ScheduleWizardData.CheckedDatabases in
 * step with each check as it happens. UpdateView rebuilds the list from AllDatabases and then
 * reapplies the checks.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	/// <summary>
	/// The server's databases, the schedule's checked.
	/// </summary>
	internal class DatabasesPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private CheckedListBox listDatabases;

		private void InitializeComponent()
		{
			this.listDatabases = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			//
			// listDatabases
			//
			this.listDatabases.CheckOnClick = true;
			this.listDatabases.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listDatabases.Name = "listDatabases";
			this.listDatabases.TabIndex = 0;
			//
			// DatabasesPageView
			//
			this.Controls.Add(this.listDatabases);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "DatabasesPageView";
			this.Size = new System.Drawing.Size(470, 306);
			this.ResumeLayout(false);
		}

		public DatabasesPageView(ScheduleWizardData data)
		{
			InitializeComponent();
			_Data = data;
			listDatabases.ItemCheck += (s, e) =>
			{
				// ItemCheck fires before the state changes, so e.NewValue gives the new state, not
				// the item's current one.
				var name = (string)listDatabases.Items[e.Index];
				// Removing every match first means a name is never listed twice.
				_Data.CheckedDatabases.RemoveAll(x => x == name);
				if (e.NewValue == CheckState.Checked)
					_Data.CheckedDatabases.Add(name);
			};
		}

		/// <summary>
		/// A checked database the server no longer lists stays in the list.
		/// </summary>
		public void UpdateView()
		{
			// The names are copied first because the loop below sets checks, and the ItemCheck
			// handler changes CheckedDatabases while the loop runs.
			var checkedNames = _Data.CheckedDatabases.ToArray();
			listDatabases.Items.Clear();
			foreach (var name in _Data.AllDatabases)
				listDatabases.Items.Add(name);
			foreach (var name in checkedNames)
			{
				int index = listDatabases.FindStringExact(name);
				if (index < 0)
					index = listDatabases.Items.Add(name);
				listDatabases.SetItemChecked(index, true);
			}
		}
	}
}
