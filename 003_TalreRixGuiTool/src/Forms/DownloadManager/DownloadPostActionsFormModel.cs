/*
 * Builds a one-page wizard that edits the after-download actions of one queued task, with page and
 * view sharing the given wizard data.
 */
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Download;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms.DownloadManager
{
	class DownloadPostActionsFormModel : WizardModelBase
	{
		private QueuedTaskInfo _DownloadItem;
		private readonly DownloadWizardData _Data;

		public DownloadPostActionsFormModel( DownloadWizardData data, QueuedTaskInfo downloadItem )
		{
			_DownloadItem = downloadItem;
			_Data = data;
		}

		protected override void FillPages()
		{
			//wizard's pages
			var postActPage = new PostActionsPageModel2( _Data, new Wizards.Download.Pages.PostActionsView( _Data ), _DownloadItem );
			// Pages are keyed by the page model's Key, so this single page sits under the
			// PostActions key.
			Pages.Add( postActPage.Key, postActPage );
		}
	}
}
