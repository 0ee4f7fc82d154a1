using TalreRix.GuiTool.Wizards.Models;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// The revision to download, of those uploaded to the web storage or the FTP server chosen.
	/// </summary>
	internal class SelectRevisionModel : BaseSelectCloudRevisionModel
	{
		public SelectRevisionModel(DownloadWizardData data, SelectCloudRevisionView content)
			: base(data, content)
		{
		}

		public override int Key { get { return (int)WizardPage.SelectRevision; } }
		public override int PrevPageKey { get { return (int)(_Data.RevisionInfo.SourceType == RevSourceType.SqlCloudRev ? WizardPage.Login : WizardPage.SelectSourceType); } }
		public override int NextPageKey { get { return (int)WizardPage.Destination; } }
	}
}
