using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Wizards.Download.Models;
using TalreRix.GuiTool.Wizards.Download.Pages;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Download
{
	/// <summary>
	/// The Download wizard of an uploaded revision (the backup history's Download), or of one chosen
	/// in a storage (the main menu's Download: the SQL Server whose agent downloads it where several
	/// agents have SQL Servers, the storage, its sign-in, the revision): where it is
	/// saved, what follows the download, and the summary, after which the download is queued.
	/// </summary>
	internal class DownloadWizardModel : WizardModelBase
	{
		private readonly DownloadWizardData _Data;

		public DownloadWizardModel(DownloadWizardData data)
		{
			_Data = data;
		}

		protected override void FillPages()
		{
			WizardPageBaseModel page;
			// a wizard not opened on a revision (the main menu's Download) starts with its choice
			if (_Data.ShowSelectServer)
			{
				page = new SelectDestinationServerModel(_Data, new SelectDestinationServerView(_Data));
				Pages.Add(page.Key, page);
			}
			if (!_Data.Immutable)
			{
				page = new SelectSourceTypeModel(_Data, new SelectRevSourceTypeView(_Data));
				Pages.Add(page.Key, page);

				page = new LoginModel(_Data, new LoginPageView(_Data));
				Pages.Add(page.Key, page);

				page = new SelectRevisionModel(_Data, new SelectCloudRevisionView(_Data));
				Pages.Add(page.Key, page);
			}

			page = new DestinationModel(_Data, new DestinationView(_Data));
			Pages.Add(page.Key, page);

			page = new PostActionsModel(_Data, new PostActionsView(_Data));
			Pages.Add(page.Key, page);

			page = new SummaryModel(_Data, new ConfirmStepControl());
			Pages.Add(page.Key, page);
		}
	}
}
