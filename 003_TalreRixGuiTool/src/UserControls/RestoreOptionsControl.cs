/*
 * Shows the restore's database files from an IRestoreOptionsData and writes the user's choices
 * straight back into its RestoringSettings and file objects. LoadContent must run first, since it
 * sets _Data and fills the list. Selecting a row copies its TargetPath into the text box, and
 * typing or browsing writes the text back into that file and its list cell.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.UserControls
{
	/// <summary>
	/// The restore's basic options: where each database file goes (the selected file's path can
	/// be typed or browsed for on the restoring machine), renaming the files after the target
	/// database, and overwriting the existing database (WITH REPLACE).
	/// </summary>
	public partial class RestoreOptionsControl : UserControl
	{
		private IRestoreOptionsData _Data;

		public RestoreOptionsControl()
		{
			InitializeComponent();
			listFiles.SelectedIndexChanged += (sender, e) => ShowSelectedFile();
			// ShowSelectedFile also sets this text, which calls ChangeSelectedFile with the path
			// already stored; the equality check there ends that call.
			textTargetPath.TextChanged += (sender, e) => ChangeSelectedFile(textTargetPath.Text);
			buttonBrowse.Click += (sender, e) =>
			{
				var file = SelectedFile;
				if (file == null) return;
				var path = _Data.RestoreHelper.BrowseDataFileLocation(file.TargetPath, "Restore as", "Database files|*.mdf;*.ndf;*.ldf|All files|*.*", false);
				if (!string.IsNullOrEmpty(path)) textTargetPath.Text = path;
			};
			// _Data is null until LoadContent; inside LoadContent, setting Checked raises these
			// handlers, which write the same values back.
			checkReplace.CheckedChanged += (sender, e) => { if (_Data != null) _Data.RestoringSettings.Replace = checkReplace.Checked; };
			checkRenameFiles.CheckedChanged += (sender, e) =>
			{
				if (_Data == null) return;
				_Data.RestoringSettings.ChangeFilenamesWithDbName = checkRenameFiles.Checked;
				// File names follow the target database when checked and return to the original
				// database name when cleared; the list is then refilled and its first row
				// reselected.
				_Data.RestoringSettings.UpdateFilenames(false, checkRenameFiles.Checked ? _Data.ConnectionSettings.Database : _Data.RestoringSettings.OriginalDatabaseName);
				FillFiles();
			};
		}

		public bool RenameFilesOptionEnabled
		{
			get { return checkRenameFiles.Visible; }
			set { checkRenameFiles.Visible = value; }
		}

		private BackupFileInfoForRestore SelectedFile
		{
			get { return listFiles.SelectedItems.Count == 1 ? (BackupFileInfoForRestore)listFiles.SelectedItems[0].Tag : null; }
		}

		public void LoadContent(IRestoreOptionsData data)
		{
			_Data = data;
			checkReplace.Checked = data.RestoringSettings.Replace;
			checkRenameFiles.Checked = data.RestoringSettings.ChangeFilenamesWithDbName;
			labelDbExists.Text = data.RestoredDbExists == TriStateBool.True
				? string.Format("The {0} database exists on the {1} server.", data.ConnectionSettings.Database, data.ConnectionSettings.Instance)
				: string.Empty;
			FillFiles();
		}

		private void FillFiles()
		{
			listFiles.Items.Clear();
			foreach (var file in _Data.RestoringSettings.DataFiles ?? new BackupFileInfoForRestore[0])
			{
				var item = new ListViewItem(new[] { file.LogicalName, file.IsLog ? "Log" : "Data", file.TargetPath }) { Tag = file };
				listFiles.Items.Add(item);
			}
			// Selects the first file so the path box has something to edit; with no files
			// ShowSelectedFile disables the box and the button.
			if (listFiles.Items.Count > 0)
				listFiles.Items[0].Selected = true;
			ShowSelectedFile();
		}

		private void ShowSelectedFile()
		{
			var file = SelectedFile;
			textTargetPath.Enabled = buttonBrowse.Enabled = file != null;
			textTargetPath.Text = file != null ? file.TargetPath : string.Empty;
		}

		private void ChangeSelectedFile(string path)
		{
			var file = SelectedFile;
			if (file == null || file.TargetPath == path) return;
			file.TargetPath = path;
			// Subitem 2 is the "Restore as" column, kept in step with the edited path.
			listFiles.SelectedItems[0].SubItems[2].Text = path;
		}
	}
}
