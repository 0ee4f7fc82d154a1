/*
 * Holds the state the restore options dialog edits and checks: connection and restoring settings,
 * the chosen revision, target data folders and the probed properties of the target database.
 * LoadDbProperties queries the server through QueryExecutor for the target database, remembers a
 * copy of the connection settings it used so that later calls with unchanged settings return at
 * once, and refreshes TargetFileFolders from the registry when the server changed or none are set.
 * After a successful load it updates the restore file names. CanRestore asks SecurityHelper
 * whether the operation is allowed on the server found in the agent list. CanRestoreWithOptions
 * asks the server whether the converted settings can be restored and shows any error or warning.
 */
using System;
using TalreRix.SharedLocalBLL.DAL;
using System.Windows.Forms;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.StorageSharedTypes;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.GuiTool.Wizards;
using TalreRix.SharedLocalBLL;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog
{
    internal class RestoreOptionsData : IRestoreOptionsData
    {
        public BaseFsAdapterForRestore RestoreHelper { get; private set; }
        public RestoringSettings RestoringSettings { get; private set; }
        public ConnectionSettings ConnectionSettings { get; private set; }
        public bool RelocateFiles { get; set; }
        public CloudBLL.BLL.RevRetrievingMode DownloadMode { get; private set; }
        public RestoringRevisionInfo RevisionInfo { get; private set; }
        public TriStateBool RestoredDbExists { get; private set; }
        public LiveDbProperties DatabaseProperties { get; private set; }
        public DataFolderRegistry FolderRegistry { get; private set; }
        public SqlServerDataFolders TargetFileFolders { get; private set; }
        /// <summary>
        /// Runs the server-side queries used here: GetDbPropertiesForRestoring in LoadDbProperties
        /// and CanRestoreWithOptions in the method of that name.
        /// </summary>
        public readonly IDownloadRestoreActor QueryExecutor;
        public readonly AgentListStore Agents;
        public bool SavePassword;
        /// <summary>
        /// When set, the next LoadDbProperties reloads TargetFileFolders from FolderRegistry and
        /// clears this flag.
        /// </summary>
        public bool SqlServerWasChanged;
        public RestoreOptionsData(IDownloadRestoreActor queryExecutor, BaseFsAdapterForRestore restoreHelper,
            ConnectionSettings connectionSettings, RestoringSettings restoringSettings, CloudBLL.BLL.RevRetrievingMode downloadMode,
            RestoringRevisionInfo revisionInfo, DataFolderRegistry folderRegistry, SqlServerDataFolders defaultFolders,
            bool relocateFiles, AgentListStore agents)
        {
            this.QueryExecutor = queryExecutor;
            this.RestoreHelper = restoreHelper;
            this.ConnectionSettings = connectionSettings;
            this.RestoringSettings = restoringSettings;
            this.DownloadMode = downloadMode;
            this.RevisionInfo = revisionInfo;
            this.FolderRegistry = folderRegistry;
            this.TargetFileFolders = defaultFolders;
            this.RelocateFiles = relocateFiles;
            this.Agents = agents;
        }
        /// <summary>
        /// Copy of ConnectionSettings taken after the last successful property load. It stays null
        /// until then, so the first LoadDbProperties always queries the server.
        /// </summary>
        ConnectionSettings _DatabaseProperties_ConnectionSettings;

        public bool CanRestore(IWizardInformer informer)
        {
            var oParentForm = (Form)informer;
            var bSuccess = true;
            TalreRix.SharedLocalBLL.DAL.ServiceQueryResult<string> oLqueryResult = null;
            try
            {
                ConnectionSettings cs;
                AgentWrapper ag;
                // When the instance is known to an agent, that agent and the server's own
                // connection settings are used; otherwise no agent and the dialog's settings are
                // passed to the permission check.
                SqlServerItem  svr= Agents.FindSqlServer(this.ConnectionSettings.Instance);
                if (svr != null)
                {
                    ag = svr.Agent;
                    cs = svr.SqlServerInfo.GetConnectionSettings(true);
                }
                else
                {
                    ag = null; cs =this.ConnectionSettings;
                }
                bool r = SecurityHelper.CanPerformOperation(informer,ag,
                    cs, this.ConnectionSettings, false);
                // A refused permission check returns false at once; the finally block still runs.
                if (!r)
                {
                    return false;
                }
            }

            finally
            {
                // Runs on every exit, including the early return, so the waiting splash is hidden
                // however the check ends.
                informer.HideInformer();

                if (oLqueryResult != null)
                {
                    if (!string.IsNullOrEmpty(oLqueryResult.Error))
                    {
                        bSuccess = false;
                        MsgBox.ShowError(oParentForm,oLqueryResult.Error);

                    }
                    else if (!string.IsNullOrEmpty(oLqueryResult.Value))
                    {
                        bSuccess = false;
                        MsgBox.ShowExclamation(oParentForm,oLqueryResult.Value);
                    }
                    else
                    {
                        MsgBox.ShowInformation(oParentForm,"The DB user entered has the required permissions needed to restore a database backup.");
                    }
                }
            }

            return bSuccess;
        }

        public bool CanRestoreWithOptions(IWizardInformer informer)
        {
            var oParentForm = (Form)informer;
            var bSuccess = true;
            // The check runs inside ThreadGuiWorker.Invoke on the form, and the captured bSuccess
            // is set inside the delegate before being returned below.
            ThreadGuiWorker.Invoke(oParentForm, () =>
            {
                
                TalreRix.SharedLocalBLL.DAL.ServiceQueryResult<string> oLqueryResult = null;
                try
                {
                    // The revision's UTC creation time, shown in local time, is passed to both
                    // conversions so the settings are resolved for that revision.
                    var restoringTime = RevisionInfo.DateCreatedUtc.ToLocalTime();
                    var oConnectionSettings = RestoreDbTask.GetConvertedConnectionSettings(ConnectionSettings, restoringTime);
                    var oRestoringSettings = RestoreDbTask.GetConvertedRestoringSettings(RestoringSettings, restoringTime);
                    oLqueryResult =
                        QueryExecutor.CanRestoreWithOptions(oConnectionSettings, oRestoringSettings);
                }
                finally
                {
                    informer.HideInformer();

                    if (oLqueryResult != null)
                    {
                        // Error takes precedence and is shown as an error; otherwise a non-empty
                        // Value is a warning shown as an exclamation. Either makes the result
                        // false, and an empty result keeps true with no message.
                        if (!string.IsNullOrEmpty(oLqueryResult.Error))
                        {
                            bSuccess = false;
                            MsgBox.ShowError(oParentForm,oLqueryResult.Error);

                        }
                        else if (!string.IsNullOrEmpty(oLqueryResult.Value))
                        {
                            bSuccess = false;
                            MsgBox.ShowExclamation(oParentForm,oLqueryResult.Value);
                        }
                    }
                }
            });
            return bSuccess;
        }

        public string LoadDbProperties()
        {
            // Settings unchanged since the last successful load: the cached DatabaseProperties is
            // still valid, so nothing is queried and no error is reported.
            if (ConnectionSettings.AreEquals(ConnectionSettings, _DatabaseProperties_ConnectionSettings))
            {
                return string.Empty;
            }
            var oConnectionSettings =
                RestoreDbTask.GetConvertedConnectionSettings(ConnectionSettings, RevisionInfo.DateCreatedUtc.ToLocalTime());
            try
            {
                // Folders are reloaded only when the server changed or none are set yet; a clone
                // of the registry's folders is stored.
                if (SqlServerWasChanged || TargetFileFolders == null)
                {
                    this.TargetFileFolders = this.FolderRegistry.GetDataFolders(this.ConnectionSettings).Clone();
                    SqlServerWasChanged = false;
                }

            }
            catch (Exception ex)
            {
                // A failed folder lookup returns a friendly message and leaves the cache
                // untouched, so the next call tries again.
                var result = ExceptionProcessing.GetFriendlyMessage(ex);
                return result.Message;
            }
            var oResultException = QueryExecutor.GetDbPropertiesForRestoring(oConnectionSettings);
            // A query error is returned as text without updating the cache, so the next call
            // queries again.
            if (!string.IsNullOrEmpty(oResultException.Error))
            {
                return oResultException.Error;
            }
            DatabaseProperties = oResultException.Value;
            // A null result means the target database does not exist on the server.
            RestoredDbExists = (DatabaseProperties != null) ? TriStateBool.True : TriStateBool.False;
            // Snapshot taken with the copy constructor, so later edits to ConnectionSettings make
            // the comparison above fail and force a reload.
            _DatabaseProperties_ConnectionSettings = new ConnectionSettings(this.ConnectionSettings);

            // File names follow the freshly loaded state; the message UpdateFilenames returns is
            // not passed on.
            UpdateFilenames(false);
            return string.Empty;
        }

        public string UpdateFilenames(bool force)
        {
            if (RestoringSettings != null)
            {
                // Chooses the name for restored files: with ChangeFilenamesWithDbName set,
                // restoring a database originally called Sales as Sales_Copy bases the files on
                // Sales_Copy, otherwise on Sales. Returns empty text when there are no restoring
                // settings.
                var dbName = RestoringSettings.ChangeFilenamesWithDbName ?
                    ConnectionSettings.Database : RestoringSettings.OriginalDatabaseName;
                return RestoringSettings.UpdateFilenames(force, dbName);
            }
            return string.Empty;
        }

        

    }
}
