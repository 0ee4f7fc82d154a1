/*
 * Schedule-restore page for a backup folder on the agent's computer. CheckPage only requires that
 * a folder was entered. ExecuteAction then asks the agent, through the Executor, whether the
 * folder exists, and after that checks the passphrase. The first problem found is shown, and the
 * wizard stays on the page.
 */
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	/// <summary>
	/// The folder must be there on the agent's computer, and the passphrase must open the backup
	/// files of the chosen databases in it.
	/// </summary>
	internal class SourceTypeFolderModel : ScheduleRestorePageModel
	{
		public SourceTypeFolderModel(ScheduleRestoreWizardData data, SourceTypeFolderView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "Backup Folder"; } }
		public override string Description { get { return "Choose the folder of the backup files and the databases to restore."; } }
		public override int Key { get { return (int)WizardPage.SourceTypeFolder; } }
		public override int PrevPageKey { get { return (int)WizardPage.RevisionSourceType; } }
		public override int NextPageKey { get { return (int)WizardPage.TargetSqlServer; } }
		public override bool HasAction { get { return true; } }

		protected override string CheckPage()
		{
			return string.IsNullOrEmpty(_Data.Parameters.SourceFolder) ? "Please specify the folder of the backup files." : null;
		}

		public override bool ExecuteAction(IWizardInformer informer)
		{
			var exists = _Data.Executor.IsPathExists(_Data.Parameters.SourceFolder, false);
			// The checks run in order, and each runs only if the one before it passed. An executor
			// error comes first, then a missing folder, then CheckFolderPassphrase, whose null
			// result means the passphrase opened the files.
			string error = !string.IsNullOrEmpty(exists.Error) ? exists.Error
				: !exists.Value ? string.Format("The folder {0} was not found on the agent's computer.", _Data.Parameters.SourceFolder)
				: _Data.CheckFolderPassphrase();
			// Only null counts as success here.
			if (error == null)
				return true;
			informer.ShowError(error);
			return false;
		}
	}
}
