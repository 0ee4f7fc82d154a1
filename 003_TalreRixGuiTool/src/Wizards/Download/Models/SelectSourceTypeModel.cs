using TalreRix.GuiTool.Wizards.Models;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// The storage the backup is downloaded from: the web storage (signed in to next) or one of
	/// the agent's FTP servers.
	/// </summary>
	internal class SelectSourceTypeModel : BaseSelectRevSourceTypeModel
	{
		private readonly DownloadWizardData _Download;

		public SelectSourceTypeModel(DownloadWizardData data, SelectRevSourceTypeView content)
			: base(data, content)
		{
			_Download = data;
		}

		public override int Key { get { return (int)WizardPage.SelectSourceType; } }
		public override int PrevPageKey { get { return _Download.ShowSelectServer ? (int)WizardPage.SelectDestinationServer : -1; } }
		public override int NextPageKey { get { return (int)(_Data.RevisionInfo.SourceType == RevSourceType.SqlCloudRev ? WizardPage.Login : WizardPage.SelectRevision); } }

		public override bool Validate(IWizardInformer informer)
		{
			if (_Data.RevisionInfo.SourceType != RevSourceType.LocalFile)
				return true;
			informer.ShowInformation("Please choose where the backup is stored.");
			return false;
		}
	}
}
