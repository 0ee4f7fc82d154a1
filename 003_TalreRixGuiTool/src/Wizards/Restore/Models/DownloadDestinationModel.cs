/*
 * Download-destination page that comes after choosing an uploaded revision. Almost all its work is
 * inherited. Load only switches the shared wizard data to single-file download mode before the
 * base page loads.
 */
using CloudBLL.BLL;
using TalreRix.GuiTool.Wizards._Common.Models;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// The file an uploaded revision is downloaded into, and restored from, and its passphrase.
	/// </summary>
	internal class DownloadDestinationModel : BaseDownloadDestinationModel
	{
		public DownloadDestinationModel(RestoreWizardData data, DownloadDestinationView content)
			: base(data, content, true)
		{
		}

		public override string Title { get { return "Download destination"; } }
		public override string Description { get { return "Specify the file to download the backup into before it is restored"; } }
		public override int Key { get { return (int)WizardPage.DownloadDestination; } }
		public override int PrevPageKey { get { return (int)WizardPage.SelectUploadedRevision; } }
		public override int NextPageKey { get { return (int)WizardPage.BasicRestoreOptions; } }

		public override void Load(IWizardInformer informer)
		{
			// This must come before base.Load, so the base page sees single-file mode when it
			// fills the view.
			_Data.SetDownloadMode(RevRetrievingMode.DownloadSingleFile);
			base.Load(informer);
		}
	}
}
