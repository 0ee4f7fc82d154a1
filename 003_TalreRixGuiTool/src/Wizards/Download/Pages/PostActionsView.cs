using System;
using System.Windows.Forms;
using TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Download.Pages
{
	/// <summary>
	/// What follows a download: verifying the downloaded backup (with its passphrase), restoring
	/// it (with the Restore Options dialog) and after the restore DBCC CHECKDB, dropping the
	/// database and deleting the downloaded file, an e-mail to the agent's addresses or to the
	/// given ones and a message on this computer.
	/// </summary>
	public partial class PostActionsView : UserControl
	{
		private readonly DownloadWizardData _Data;
		private bool _Updating;

		public PostActionsView(DownloadWizardData data)
		{
			_Data = data;
			InitializeComponent();
		}

		/// <summary>
		/// Shows the data's choices; the controls write them back once all are set.
		/// </summary>
		public void UpdateView()
		{
			_Updating = true;
			checkVerify.Checked = _Data.ValidateIntegrity;
			textPassphrase.Text = _Data.PassPhrase ?? string.Empty;
			textPassphrase.Enabled = _Data.RevisionInfo.NeedDecrypt;
			checkRestore.Checked = _Data.RestoreDb;
			checkCheckDb.Checked = _Data.RunCheckDb;
			checkDropDb.Checked = _Data.DropDb;
			checkDeleteFile.Checked = _Data.DeleteTargetFile;
			checkDeleteAnyway.Checked = _Data.DeleteTargetFileAnyway;
			checkConfiguredEmails.Checked = _Data.SendEmail && _Data.SendToConfiguredEmails;
			checkEmail.Checked = _Data.SendEmail && _Data.SendEmailToSpecifiedAdresses;
			textEmails.Text = _Data.SpecifiedEmails ?? string.Empty;
			checkNotify.Checked = _Data.ShowNotification;
			_Updating = false;
			Changed(this, EventArgs.Empty);
		}

		private void Changed(object sender, EventArgs e)
		{
			if (_Updating) return;
			_Data.ValidateIntegrity = checkVerify.Checked;
			_Data.PassPhrase = textPassphrase.Text;
			// what follows the restore goes with it
			_Data.RestoreDb = checkRestore.Checked;
			_Data.RunCheckDb = checkRestore.Checked && checkCheckDb.Checked;
			_Data.DropDb = checkRestore.Checked && checkDropDb.Checked;
			_Data.DeleteTargetFile = checkRestore.Checked && checkDeleteFile.Checked;
			_Data.DeleteTargetFileAnyway = _Data.DeleteTargetFile && checkDeleteAnyway.Checked;
			buttonRestoreOptions.Enabled = checkCheckDb.Enabled = checkDropDb.Enabled = checkDeleteFile.Enabled = checkRestore.Checked;
			checkDeleteAnyway.Enabled = _Data.DeleteTargetFile;
			_Data.SendEmail = checkEmail.Checked || checkConfiguredEmails.Checked;
			_Data.SendToConfiguredEmails = checkConfiguredEmails.Checked;
			_Data.SendEmailToSpecifiedAdresses = checkEmail.Checked;
			_Data.SpecifiedEmails = textEmails.Text;
			_Data.ShowNotification = checkNotify.Checked;
		}

		/// <summary>
		/// The Restore Options dialog on copies of the target (the one chosen before, else the
		/// wizard's SQL Server) and of the options, with the revision's files as its storage lists
		/// them; its OK hands them to the wizard's data.
		/// </summary>
		private void buttonRestoreOptions_Click(object sender, EventArgs e)
		{
			_Data.InitActors(ParentForm);
			if (_Data.RestoringSettings == null)
				_Data.RestoringSettings = new RestoringSettings();
			var message = _Data.RevisionInfo.SourceType != RevSourceType.LocalFile ? _Data.ExtractDataFiles() : null;
			if (message != null)
			{
				MsgBox.Show(ParentForm, message);
				return;
			}
			var connection = _Data.ConnectionSettings ?? (_Data.SqlServerInfo != null ? _Data.SqlServerInfo.GetConnectionSettings(false) : new ConnectionSettings());
			var restoring = new RestoringSettings(_Data.RestoringSettings) { OriginalDatabaseName = _Data.RevisionInfo.DbName };
			var options = new RestoreOptionsData(_Data.Actor, _Data.RestoreHelper, new ConnectionSettings(connection), restoring, _Data.DownloadMode,
				_Data.RevisionInfo, new DataFolderRegistry(), null, _Data.RelocateFiles, _Data.Agents);
			using (var dialog = WizardManager.CreateRestoringOptionsDialog(options))
			{
				if (dialog.ShowDialog(ParentForm) != DialogResult.OK) return;
			}
			_Data.ConnectionSettings = options.ConnectionSettings;
			_Data.RestoringSettings = options.RestoringSettings;
		}
	}
}
