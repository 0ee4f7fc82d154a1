using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Wizards.Restore.Models;
using TalreRix.GuiTool.Wizards.Restore.Views;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Restore
{
	/// <summary>
	/// The Restore Database wizard of a backup file: the target database, the source, the file's
	/// revision (or an uploaded revision, after the web storage's sign-in, and the file it is
	/// downloaded into first), the restore options, the post actions and the summary, whose Start
	/// queues the restore. A wizard opened on a revision (the backup history's Restore) starts at the target.
	/// </summary>
	internal class RestoreWizardModel : WizardModelBase
	{
		private readonly RestoreWizardData _Data;

		public RestoreWizardModel(RestoreWizardData data)
		{
			_Data = data;
		}

		protected override void FillPages()
		{
			WizardPageBaseModel page = new SelectTargetDbModel(_Data, new SelectDbPageView(_Data));
			Pages.Add(page.Key, page);

			page = new SelectSourceTypeModel(_Data, new SelectRevSourceTypeView(_Data));
			Pages.Add(page.Key, page);

			page = new SelectLocalRevisionModel(_Data, new SelectBackupFileView(_Data));
			Pages.Add(page.Key, page);

			page = new LoginModel(_Data, new LoginPageView(_Data));
			Pages.Add(page.Key, page);

			page = new SelectUploadedRevisionModel(_Data, new SelectCloudRevisionView(_Data));
			Pages.Add(page.Key, page);

			page = new DownloadDestinationModel(_Data, new DownloadDestinationView(_Data));
			Pages.Add(page.Key, page);

			page = new BasicRestoreOptionsModel(_Data, new UserControls.RestoreOptionsControl());
			Pages.Add(page.Key, page);

			page = new AdvancedRestoreOptionsModel(_Data, new AdvandedRestoreOptionsView(_Data));
			Pages.Add(page.Key, page);

			page = new PostRestoreActionsModel(_Data, new PostRestoreActionsView(_Data));
			Pages.Add(page.Key, page);

			page = new SummaryModel(_Data, new ConfirmStepControl());
			Pages.Add(page.Key, page);
		}
	}
}
