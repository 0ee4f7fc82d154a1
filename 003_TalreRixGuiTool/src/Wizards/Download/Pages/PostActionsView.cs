using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	/// <summary>
	/// What follows a download: verifying the downloaded backup (with its passphrase), an e-mail
	/// to the given addresses and a message on this computer.
	/// </summary>
	public partial class PostActionsView : UserControl
	{
		private readonly DownloadWizardData _Data;

		public PostActionsView(DownloadWizardData data)
		{
			_Data = data;
			InitializeComponent();
		}

		public void UpdateView()
		{
			checkVerify.Checked = _Data.ValidateIntegrity;
			textPassphrase.Text = _Data.PassPhrase ?? string.Empty;
			textPassphrase.Enabled = _Data.RevisionInfo.NeedDecrypt;
			checkEmail.Checked = _Data.SendEmail;
			textEmails.Text = _Data.SpecifiedEmails ?? string.Empty;
			checkNotify.Checked = _Data.ShowNotification;
		}

		private void Changed(object sender, EventArgs e)
		{
			_Data.ValidateIntegrity = checkVerify.Checked;
			_Data.PassPhrase = textPassphrase.Text;
			_Data.SendEmail = checkEmail.Checked;
			_Data.SendEmailToSpecifiedAdresses = checkEmail.Checked;
			_Data.SpecifiedEmails = textEmails.Text;
			_Data.ShowNotification = checkNotify.Checked;
		}
	}
}
