using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Restore.Views
{
	/// <summary>
	/// What runs after the restore: DBCC CHECKDB, dropping the database, a notification here,
	/// an e-mail to the agent's addresses or to the ones given and, for a backup downloaded first,
	/// deleting the downloaded file. Each change goes to the data.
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
			checkDeleteFile.CheckedChanged += (sender, e) =>
			{
				_Data.DeleteTargetFile = checkDeleteAnyway.Enabled = checkDeleteFile.Checked;
				_Data.DeleteTargetFileAnyway = checkDeleteFile.Checked && checkDeleteAnyway.Checked;
			};
			checkDeleteAnyway.CheckedChanged += (sender, e) => _Data.DeleteTargetFileAnyway = checkDeleteFile.Checked && checkDeleteAnyway.Checked;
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
			// a backup downloaded first (FTP or web storage) may have its file deleted
			var downloaded = _Data.RevisionInfo.SourceType != RevSourceType.LocalFile;
			var anyway = _Data.DeleteTargetFileAnyway;
			checkDeleteFile.Visible = checkDeleteAnyway.Visible = downloaded;
			checkDeleteFile.Checked = downloaded && _Data.DeleteTargetFile;
			checkDeleteAnyway.Checked = anyway;
			checkDeleteAnyway.Enabled = checkDeleteFile.Checked;
		}
	}
}
