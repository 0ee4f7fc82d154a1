using TalreRix.GuiTool.Wizards._Common.Models;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	/// <summary>
	/// The web storage account's sign-in, before its revisions are listed.
	/// </summary>
	internal class LoginModel : BaseLoginPageModel
	{
		public LoginModel(DownloadWizardData data, LoginPageView content)
			: base(data, content)
		{
		}

		public override int Key { get { return (int)WizardPage.Login; } }
		public override int PrevPageKey { get { return (int)WizardPage.SelectSourceType; } }
		public override int NextPageKey { get { return (int)WizardPage.SelectRevision; } }
	}
}
