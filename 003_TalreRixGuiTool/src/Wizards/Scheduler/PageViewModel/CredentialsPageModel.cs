/*
 * Wraps the credentials view as the wizard page between Options and Notifications. It loads the
 * view when the page is entered and will not move on while SQL Server authentication has no login.
 */
using TalreRix.GuiTool.Wizards.Scheduler.PageView;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageViewModel
{
	internal class CredentialsPageModel : WizardPageBaseModel
	{
		private readonly ScheduleWizardData _Data;

		public CredentialsPageModel(ScheduleWizardData data, CredentialsPageView content)
			: base(content)
		{
			_Data = data;
		}

		public override string Title { get { return "Credentials"; } }
		public override string Description { get { return "Specify the login the backups are made with."; } }
		/// <summary>
		/// Keys are the hash codes of WizardPage values; Prev and Next chain the pages together
		/// through them.
		/// </summary>
		public override int Key { get { return WizardPage.Credentials.GetHashCode(); } }
		public override int PrevPageKey { get { return WizardPage.Options.GetHashCode(); } }
		public override int NextPageKey { get { return WizardPage.Notifications.GetHashCode(); } }

		public override void Load(IWizardInformer informer)
		{
			((CredentialsPageView)Content).UpdateView();
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			// The view trims the login, so a login of only spaces counts as empty.
			if (!_Data.WinAuth && string.IsNullOrEmpty(_Data.BackupLogin))
			{
				informer.ShowInformation("Please enter the login.");
				return false;
			}
			return true;
		}
	}
}
