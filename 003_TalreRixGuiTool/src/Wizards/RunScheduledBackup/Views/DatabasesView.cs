/*
 * Lists the schedule group's databases as check boxes. Ticking or clearing a box writes straight
 * into the shared CheckedDatabases array at the same index.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup.Views
{
	/// <summary>
	/// The schedule's databases; the checked ones are backed up.
	/// </summary>
	internal class DatabasesView : UserControl
	{
		private readonly RunBackupNowData _Data;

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
			// DatabasesView
			//
			this.Controls.Add(this.listDatabases);
			this.Name = "DatabasesView";
			this.Size = new System.Drawing.Size(470, 250);
			this.ResumeLayout(false);
		}

		public DatabasesView(RunBackupNowData data)
		{
			InitializeComponent();
			_Data = data;
			// ItemCheck fires before the box changes, so e.NewValue is the state to store. The
			// index matches because UpdateView adds the items in Databases order.
			listDatabases.ItemCheck += (s, e) => _Data.CheckedDatabases[e.Index] = e.NewValue == CheckState.Checked;
		}

		public void UpdateView()
		{
			listDatabases.Items.Clear();
			// Without a schedule group, the list stays empty.
			if (_Data.ScheduleGroup == null) return;
			for (int i = 0; i < _Data.ScheduleGroup.Databases.Length; i++)
				listDatabases.Items.Add(_Data.ScheduleGroup.Databases[i].DatabaseName, _Data.CheckedDatabases[i]);
		}
	}
}
