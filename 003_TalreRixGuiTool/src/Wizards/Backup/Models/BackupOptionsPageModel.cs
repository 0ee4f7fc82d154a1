/*
 * Backs the backup-options step of the backup wizard, which sits between database selection and
 * upload options and works on the shared BackupWizardData. When the view reports a chosen file,
 * the model asks the agent for that file's details on a background thread and passes the result
 * back to the view on the GUI thread. Validate checks the data against the static rule list, shows
 * the first failing message and keeps the wizard on this page. The rules also take the selected
 * agent's FeaturesManager, so the plan's limits are part of the same check.
 */
using System;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Backup.PageView;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.Backup.Models
{
    /// <summary>
    /// The backup file and how it keeps the revision; a chosen file is analyzed by the agent.
    /// Differential and transaction log backups are the plan's.
    /// </summary>
    internal class BackupOptionsPageModel : WizardPageBaseModel
    {
        private readonly BackupWizardData _Data;
        private readonly BackupOptionsPageView _View;

        public BackupOptionsPageModel(BackupWizardData data, BackupOptionsPageView view)
            : base(view)
        {
            _Data = data;
            _View = view;
            // Each selection event starts a separate analysis thread, and each thread delivers its
            // own result to the view.
            _View.BackupFileWasSelected += (s, e) => AnalyzeFile();
        }

        public override string Title { get { return "Backup options"; } }
        public override string Description { get { return "Choose the backup file and how the backup is stored."; } }
        /// <summary>
        /// Page keys come from the enum values' hash codes, and PrevPageKey and NextPageKey use the
        /// same conversion, so the wizard can match pages by key.
        /// </summary>
        public override int Key { get { return WizardPage.BackupOptions.GetHashCode(); } }
        public override int PrevPageKey { get { return WizardPage.SelectDb.GetHashCode(); } }
        public override int NextPageKey { get { return WizardPage.UploadOptions.GetHashCode(); } }

        /// <summary>
        /// The agent reads the file's header off the GUI thread.
        /// </summary>
        private void AnalyzeFile()
        {
            ThreadWorker.CreateBackgroundThread(() =>
            {
                ServiceQueryResult<RevFileInfo_ViewContent> result = _Data.GetFileInfo();
                // GetFileInfo blocks on the worker thread, and the result is handed to the view
                // through its parent form so the view is updated on the GUI thread.
                ThreadGuiWorker.Invoke(_View.ParentForm, () => _View.AfterStorageInfoRetrieving(result));
            }).Start();
        }

        public override bool Validate(IWizardInformer informer)
        {
            string message = GetValidationMessage(_Data, _Data.SelectedAgent.Features);
            if (!string.IsNullOrEmpty(message))
            {
                informer.ShowInformation(message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins, so an empty string means every
        /// rule passed. For example, with Encrypt set, Passphrase "abc" and PassphraseConfirm
        /// "abd", the third check returns the mismatch message. Passphrase rules apply only when
        /// Encrypt is set, and only differential and transaction log backups are checked against
        /// the plan's features.
        /// </summary>
        internal static string GetValidationMessage(BackupWizardData data, FeaturesManager features)
        {
            if (string.IsNullOrEmpty(data.RevisionFileName))
                return "Please specify the backup file.";
            if (data.Encrypt && string.IsNullOrEmpty(data.Passphrase))
                return "Please specify the passphrase.";
            if (data.Encrypt && data.Passphrase != data.PassphraseConfirm)
                return "The passphrase and its confirmation do not match.";
            if (data.BackupType == RevBackupType.Differential && !features.CanDo(QuotaCanDo.DifferentialBackup))
                return "Your subscription plan does not allow differential backups.";
            if (data.BackupType == RevBackupType.TransactionLog && !features.CanDo(QuotaCanDo.TransactionLogBackup))
                return "Your subscription plan does not allow transaction log backups.";
            return string.Empty;
        }
    }
}
