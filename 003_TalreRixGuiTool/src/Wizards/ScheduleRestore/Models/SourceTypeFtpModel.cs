/*
 * Schedule-restore page for restoring from an FTP server known to the agent. On the first Load it
 * fetches the agent's upload locations, keeps only the FTP ones in the shared data, and then lets
 * the base page fill the view. CheckPage requires a chosen location and a download folder.
 */
using System.Linq;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	/// <summary>
	/// The agent's FTP locations are read when the page loads.
	/// </summary>
	internal class SourceTypeFtpModel : ScheduleRestorePageModel
	{
		public SourceTypeFtpModel(ScheduleRestoreWizardData data, SourceTypeFtpView content)
			: base(data, content)
		{
		}

		public override string Title { get { return "FTP Server"; } }
		public override string Description { get { return "Choose the FTP server, the databases to restore and where to download their backups."; } }
		public override int Key { get { return (int)WizardPage.SourceTypeFtp; } }
		public override int PrevPageKey { get { return (int)WizardPage.RevisionSourceType; } }
		public override int NextPageKey { get { return (int)WizardPage.TargetSqlServer; } }

		public override void Load(IWizardInformer informer)
		{
			// The locations are fetched only while FtpLocations is null. After an error it stays
			// null, so the next Load asks the agent again.
			if (_Data.FtpLocations == null)
			{
				var result = _Data.Executor.GetUploadLocations();
				if (!string.IsNullOrEmpty(result.Error))
					informer.ShowError(result.Error);
				else
					_Data.FtpLocations = result.Value.Where(x => x.Type == UploadStorageType.Ftp).ToArray();
			}
			base.Load(informer);
		}

		protected override string CheckPage()
		{
			// An id of 0 means no FTP server was chosen.
			if (_Data.Parameters.FtpLocationId == 0)
				return "Please choose an FTP server.";
			return string.IsNullOrEmpty(_Data.Parameters.DownloadTargetFolder) ? "Please specify where to save downloaded backups." : null;
		}
	}
}
