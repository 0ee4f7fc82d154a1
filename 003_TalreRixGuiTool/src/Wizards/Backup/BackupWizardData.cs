using System;
using System.Collections.Generic;
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.Backup
{
    /// <summary>
    /// What the Backup Database wizard's pages choose: the database of a registered SQL Server,
    /// the backup file and how it stores the revision, and the upload locations; Finish has the
    /// server's agent run the backup.
    /// </summary>
    public class BackupWizardData : ISelectDbWizardData, IUploadWizardData
    {
        public AppEnvironment Env { get; private set; }
        public AgentListStore Agents { get; set; }
        public ConnectionSettings ConnectionSettings { get; set; }
        public string InitialDatabaseName { get; set; }
        public AgentWrapper SelectedAgent { get; private set; }
        public SqlServerItem SqlServerActor { get; set; }
        public bool SavePassword { get; set; }
        public string ErrorMessage { get; private set; }
        public BaseUploadTaskInfo[] UploadLocationData { get; set; }

        public bool Encrypt { get; set; }
        public string Passphrase { get; set; }
        public string PassphraseConfirm;
        public bool Compress { get; set; }
        /// <summary>
        /// The backup file holds every revision of the database.
        /// </summary>
        public bool AllBackupsToSingleFile { get; set; }
        public string RevisionFileName;
        public RevToFileMode RevToFileMode;
        public RevBackupType BackupType = RevBackupType.Full;
        public bool CopyOnly;

        /// <summary>
        /// The chosen file's header and whether it has revisions not uploaded yet, once the file
        /// was analyzed.
        /// </summary>
        public TransStorageInfo RevFileStorageInfo;
        public bool HasNotUploadedRevisions;

        public BackupWizardData(AppEnvironment env, AgentListStore agents, SqlServerItem sqlServer, string databaseName)
        {
            Env = env;
            Agents = agents;
            SqlServerActor = sqlServer;
            InitialDatabaseName = databaseName;
            SelectedAgent = sqlServer == null ? null : sqlServer.Agent;
            Compress = true;
            AllBackupsToSingleFile = true;
            UploadLocationData = new BaseUploadTaskInfo[0];
        }

        public void ChangeAgent(AgentWrapper agent)
        {
            SelectedAgent = agent;
        }

        public ServiceQueryExecutor GetQueryExecutor()
        {
            return SelectedAgent.QueryExecutor;
        }

        /// <summary>
        /// The agent's upload locations, none chosen yet.
        /// </summary>
        public void GetUploadSettings()
        {
            ServiceQueryResult<UploadLocationInfo[]> result = GetQueryExecutor().GetUploadLocations();
            ErrorMessage = result.Error;
            UploadLocationData = (result.Value ?? new UploadLocationInfo[0])
                .Select(BaseUploadTaskInfo.CreateDataForBackupWizard).Where(x => x != null).ToArray();
        }

        /// <summary>
        /// The agent's account has no quota for uploads to its own locations.
        /// </summary>
        public string ValidateUploadQuotas()
        {
            return string.Empty;
        }

        public IEnumerable<string> GetDatabaseNames()
        {
            return new[] { ConnectionSettings.Database };
        }

        /// <summary>
        /// The file on the agent's machine: its header and revisions, for the options page.
        /// </summary>
        public ServiceQueryResult<RevFileInfo_ViewContent> GetFileInfo()
        {
            ServiceQueryResult<VerifyAfterDownloadRevInfo> result = GetQueryExecutor().GetRevFileInfo(RevisionFileName, Guid.Empty);
            var content = new ServiceQueryResult<RevFileInfo_ViewContent> { Error = result.Error, FailReason = result.FailReason };
            if (result.Value != null)
            {
                RevFileInfo info = result.Value.RevInfo;
                content.Value = new RevFileInfo_ViewContent { FileName = info.FileName, FileExists = info.FileExists, StorageInfo = info.StorageInfo, Revisions = info.Revisions };
            }
            return content;
        }

        public RunBackupSettings CreateSettings()
        {
            return new RunBackupSettings
            {
                SqlServerName = SqlServerActor.SqlServerInfo.Name,
                DatabaseName = ConnectionSettings.Database,
                FileName = RevisionFileName,
                Overwrite = RevToFileMode == RevToFileMode.Overwrite,
                BackupType = BackupType,
                CopyOnly = CopyOnly,
                Compress = Compress,
                Encrypt = Encrypt,
                Passphrase = Encrypt ? Passphrase : null,
                UploadLocations = UploadLocationData.Where(x => x.Status == CommonStatus.Active)
                    .Select(x => new UploadLocationItem(x).GetPackInfo()).ToArray()
            };
        }

        /// <summary>
        /// Runs the backup on the server's agent; the result's Error is the agent's reason.
        /// </summary>
        public ServiceQueryResult RunBackup()
        {
            return GetQueryExecutor().RunBackup(CreateSettings());
        }
    }
}
