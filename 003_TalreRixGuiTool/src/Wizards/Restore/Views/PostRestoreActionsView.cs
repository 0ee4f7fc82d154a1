using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Restore.Views
{
	/// <summary>
	/// What runs after the restore: DBCC CHECKDB, dropping the database, a notification here and
	/// an e-mail to the agent's addresses or to the ones given. Each change goes to the data.
	/// </summary>
	public partial class PostRestoreActionsView : UserControl
	{
		private readonly BaseDownloadRestoreWizardData _Data;

		public PostRestoreActionsView(BaseDownloadRestoreWizardData data)
		{
			_Data = data;
			InitializeComponent();
			checkCheckDb.CheckedChanged += (sender, e) => _Data.RunCheckDb = checkCheckDb.Checked;
			checkDropDb.CheckedChanged += (sender, e) => _Data.DropDb = checkDropDb.Checked;
			checkNotify.CheckedChanged += (sender, e) => _Data.ShowNotification = checkNotify.Checked;
			checkSendEmail.CheckedChanged += (sender, e) =>
			{
				_Data.SendEmail = checkSendEmail.Checked;
				checkConfiguredEmails.Enabled = checkSpecifiedEmails.Enabled = textEmails.Enabled = checkSendEmail.Checked;
			};
			checkConfiguredEmails.CheckedChanged += (sender, e) => _Data.SendToConfiguredEmails = checkConfiguredEmails.Checked;
			checkSpecifiedEmails.CheckedChanged += (sender, e) => _Data.SendEmailToSpecifiedAdresses = checkSpecifiedEmails.Checked;
			textEmails.TextChanged += (sender, e) => _Data.SpecifiedEmails = textEmails.Text;
		}

		/// <summary>
		/// Shows the data's choices; e-mail is offered where the restore's actor can send it.
		/// </summary>
		public void UpdateView()
		{
			checkCheckDb.Checked = _Data.RunCheckDb;
			checkDropDb.Checked = _Data.DropDb;
			checkNotify.Checked = _Data.ShowNotification;
			checkSendEmail.Enabled = _Data.Actor != null && _Data.Actor.CanSendEmails;
			checkSendEmail.Checked = _Data.SendEmail;
			checkConfiguredEmails.Checked = _Data.SendToConfiguredEmails;
			checkSpecifiedEmails.Checked = _Data.SendEmailToSpecifiedAdresses;
			textEmails.Text = _Data.SpecifiedEmails;
			checkConfiguredEmails.Enabled = checkSpecifiedEmails.Enabled = textEmails.Enabled = checkSendEmail.Checked;
		}
	}
}
