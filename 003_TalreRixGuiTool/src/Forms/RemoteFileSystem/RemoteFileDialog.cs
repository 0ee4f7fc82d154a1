using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
	/// <summary>
	/// Chooses a file to write on the agent's computer, through the remote file-system dialog;
	/// with OverwritePrompt a file that exists there is overwritten only when the user agrees.
	/// </summary>
	public class RemoteFileDialog : IDisposable
	{
		private readonly IServiceManager_10 _Executor;
		private readonly string _CurrentPath;
		private string _SelectedPath;

		public string Text = string.Empty;

		public string DefaultExt;

		public bool OverwritePrompt;

		/// <summary>
		/// isTemplate, filter and allowNetwork are the callers' wishes that the remote dialog
		/// does not take: it browses the agent's drives for a file of the default extension.
		/// </summary>
		public RemoteFileDialog(IServiceManager_10 executor, string currentPath, bool isTemplate, string filter, bool allowNetwork)
		{
			_Executor = executor;
			_CurrentPath = currentPath;
		}

		public DialogResult ShowDialog()
		{
			using (var dialog = RemoteFileSystemDialog.BrowseFileForSave(_Executor, _CurrentPath, DefaultExt))
			{
				dialog.Text = Text;
				var result = dialog.ShowDialogFrom(null);
				if (result != DialogResult.OK)
					return result;
				_SelectedPath = dialog.SelectedFilePath;
			}
			if (OverwritePrompt)
			{
				var exists = _Executor.IsPathExists(_SelectedPath, true);
				if (exists.Value && MsgBox.ShowYesNo(null, string.Format("The {0} file already exists. Do you want to replace it?", _SelectedPath)) != DialogResult.Yes)
					return DialogResult.Cancel;
			}
			return DialogResult.OK;
		}

		public string GetSelectedFilePath()
		{
			return _SelectedPath;
		}

		public void Dispose()
		{
		}
	}
}
