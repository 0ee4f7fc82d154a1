/*
 * Picks the backup type to run now from the types the schedule offers. Each control writes its
 * value straight into the shared RunBackupNowData when it changes. Which check boxes are enabled
 * depends on the chosen type: a new backupset only for Full, and the script only if a schedule of
 * that type has one.
 */
using System.Linq;
using System.Windows.Forms;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.RunScheduledBackup.Views
{
	/// <summary>
	/// The backup type (one of the schedule's), the schedule's script, and a new backupset for a
	/// full backup.
	/// </summary>
	internal class SettingsView : UserControl
	{
		private readonly RunBackupNowData _Data;

		private Label labelType;
		private ComboBox comboType;
		private CheckBox checkScript;
		private CheckBox checkNewBackupset;

		private void InitializeComponent()
		{
			this.labelType = new System.Windows.Forms.Label();
			this.comboType = new System.Windows.Forms.ComboBox();
			this.checkScript = new System.Windows.Forms.CheckBox();
			this.checkNewBackupset = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// labelType
			//
			this.labelType.AutoSize = true;
			this.labelType.Location = new System.Drawing.Point(3, 6);
			this.labelType.Name = "labelType";
			this.labelType.Text = "&Backup type";
			//
			// comboType
			//
			this.comboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboType.Location = new System.Drawing.Point(100, 3);
			this.comboType.Name = "comboType";
			this.comboType.Size = new System.Drawing.Size(200, 21);
			this.comboType.TabIndex = 1;
			//
			// checkScript
			//
			this.checkScript.AutoSize = true;
			this.checkScript.Location = new System.Drawing.Point(3, 36);
			this.checkScript.Name = "checkScript";
			this.checkScript.TabIndex = 2;
			this.checkScript.Text = "&Execute the schedule's SQL script before the backup";
			//
			// checkNewBackupset
			//
			this.checkNewBackupset.AutoSize = true;
			this.checkNewBackupset.Location = new System.Drawing.Point(3, 59);
			this.checkNewBackupset.Name = "checkNewBackupset";
			this.checkNewBackupset.TabIndex = 3;
			this.checkNewBackupset.Text = "&Start a new backupset";
			//
			// SettingsView
			//
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.comboType);
			this.Controls.Add(this.checkScript);
			this.Controls.Add(this.checkNewBackupset);
			this.Name = "SettingsView";
			this.Size = new System.Drawing.Size(470, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public SettingsView(RunBackupNowData data)
		{
			InitializeComponent();
			_Data = data;
			comboType.SelectedIndexChanged += (s, e) =>
			{
				// The combo box items come from AvailableBackupTypes in the same order, so the
				// index maps back to the type. An index of -1 stores None.
				_Data.SelectedBackupType = comboType.SelectedIndex < 0 ? RevBackupType.None : _Data.AvailableBackupTypes[comboType.SelectedIndex];
				checkNewBackupset.Enabled = _Data.SelectedBackupType == RevBackupType.Full;
				// The script box is enabled only if a schedule of the chosen type has its
				// pre-backup script enabled. With None selected, it is enabled only if some
				// schedule has that type.
				checkScript.Enabled = _Data.ScheduleGroup.Schedules.Any(x => x.BackupType == _Data.SelectedBackupType && x.PreBackupScriptEnabled);
			};
			checkScript.CheckedChanged += (s, e) => _Data.ExecutePreBackupScript = checkScript.Checked;
			checkNewBackupset.CheckedChanged += (s, e) => _Data.StartNewBackupset = checkNewBackupset.Checked;
		}

		public void UpdateView()
		{
			comboType.Items.Clear();
			foreach (var type in _Data.AvailableBackupTypes)
				comboType.Items.Add(type);
			// IndexOf gives -1 when the stored type is not offered, which leaves nothing selected.
			// Setting the index runs the handler above, which then stores None.
			comboType.SelectedIndex = _Data.AvailableBackupTypes.IndexOf(_Data.SelectedBackupType);
			// Setting these raises CheckedChanged, which writes the same values back into the
			// data.
			checkScript.Checked = _Data.ExecutePreBackupScript;
			checkNewBackupset.Checked = _Data.StartNewBackupset;
		}
	}
}
