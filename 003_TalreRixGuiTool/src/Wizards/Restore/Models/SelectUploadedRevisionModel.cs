using TalreRix.GuiTool.Wizards.Models;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// The revision to restore, of those uploaded to the web storage or the FTP location chosen.
	/// </summary>
	internal class SelectUploadedRevisionModel : BaseSelectCloudRevisionModel
	{
		public SelectUploadedRevisionModel(RestoreWizardData data, SelectCloudRevisionView content)
			: base(data, content)
		{
		}

		public override int Key { get { return (int)WizardPage.SelectUploadedRevision; } }
		public override int PrevPageKey { get { return (int)(_Data.RevisionInfo.SourceType == RevSourceType.SqlCloudRev ? WizardPage.Login : WizardPage.SelectSourceType); } }
		public override int NextPageKey { get { return (int)WizardPage.DownloadDestination; } }
	}
}
