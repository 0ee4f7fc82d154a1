using System;
using System.IO;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
	/// <summary>
	/// The folders of a folder of the agent's computer, or its drives; a double click opens a
	/// folder. SelectedPath is the selected folder, else the folder shown.
	/// </summary>
	public class RemoteFileListView : ListView
	{
		private IServiceManager_10 _QueryExecutor;

		/// <summary>
		/// The folder shown; empty at the drives level.
		/// </summary>
		public string CurrentPath { get; private set; }

		public bool DrivesLevel { get; set; }

		public event EventHandler PathChanged;

		public RemoteFileListView()
		{
			View = View.List;
			MultiSelect = false;
			CurrentPath = string.Empty;
			DoubleClick += (s, e) =>
			{
				if (SelectedItems.Count > 0)
					Open((string)SelectedItems[0].Tag);
			};
			SelectedIndexChanged += (s, e) => OnPathChanged();
		}

		public string SelectedPath
		{
			get { return SelectedItems.Count > 0 ? (string)SelectedItems[0].Tag : CurrentPath; }
		}

		/// <summary>
		/// Shows the folder given, or the drives when it is empty or can't be listed.
		/// </summary>
		public void InitForFolders(IServiceManager_10 queryExecutor, string path)
		{
			_QueryExecutor = queryExecutor;
			if (string.IsNullOrEmpty(path) || !Open(path.TrimEnd('\\')))
				Open(string.Empty);
		}

		public void GoToUpperLevel()
		{
			int last = CurrentPath.LastIndexOf('\\');
			Open(last > 0 ? CurrentPath.Substring(0, last) : string.Empty);
		}

		/// <summary>
		/// Asks for a name and has the agent create the folder in the one shown.
		/// </summary>
		public void CreateNewFolder()
		{
			using (var form = new Form { Text = "New Folder", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new System.Drawing.Size(300, 70), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
			{
				var text = new TextBox { Left = 10, Top = 10, Width = 280, Text = "New Folder" };
				var ok = new Button { Text = "OK", Left = 215, Top = 38, DialogResult = DialogResult.OK };
				form.Controls.AddRange(new Control[] { text, ok });
				form.AcceptButton = ok;
				if (form.ShowDialog(FindForm()) != DialogResult.OK || text.Text.Trim().Length == 0)
					return;
				var path = CurrentPath + "\\" + text.Text.Trim();
				var result = _QueryExecutor.CreateFolder(path);
				if (!string.IsNullOrEmpty(result.Error))
					MsgBox.ShowError(FindForm(), result.Error);
				else
					Open(CurrentPath);
			}
		}

		private bool Open(string path)
		{
			Items.Clear();
			if (path.Length == 0)
			{
				var drives = _QueryExecutor.GetDrives();
				if (!ShowError(drives))
					foreach (var drive in drives.Value)
						Items.Add(new ListViewItem(drive.Name) { Tag = drive.Name.TrimEnd('\\') });
			}
			else
			{
				var content = _QueryExecutor.GetFolderContent(path, TransFileSystemItemType.Folders, string.Empty, false);
				if (ShowError(content))
					return false;
				foreach (var item in content.Value.Items)
					Items.Add(new ListViewItem(item.Name) { Tag = path + "\\" + item.Name });
			}
			CurrentPath = path;
			DrivesLevel = path.Length == 0;
			OnPathChanged();
			return true;
		}

		private bool ShowError(ServiceQueryResult result)
		{
			if (string.IsNullOrEmpty(result.Error))
				return false;
			MsgBox.ShowError(FindForm(), result.Error);
			return true;
		}

		private void OnPathChanged()
		{
			if (PathChanged != null)
				PathChanged(this, EventArgs.Empty);
		}
	}
}
