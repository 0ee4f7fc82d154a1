/*
 * Gives the GUI the agent's IServiceManager_10 over .NET Remoting. The constructor makes sure the
 * process has one HTTP client channel with a binary formatter, builds the agent's URL and creates
 * two proxies for it. Every interface method forwards its arguments unchanged and returns the
 * agent's ServiceQueryResult. Most calls go through the Activator proxy, while RunBackup and
 * ValidateRevision go through the LongCallProxy. No call catches anything, so transport failures
 * reach the caller; DashboardInfoRetriever, for example, catches WebException from GetGuiState.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.SecureChannel;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// The agent's service manager as the GUI calls it: each call goes over the agent's HTTP
    /// Remoting channel. An agent that can't be reached throws WebException from the call.
    /// </summary>
    public class ServiceQueryExecutor : IServiceManager_10
    {
        /// <summary>
        /// Guards _ChannelRegistered so that two executors built at once on different threads
        /// cannot both register the channel.
        /// </summary>
        private static readonly object _ChannelLock = new object();
        /// <summary>
        /// Static, so the channel is registered once per process, not once per agent; it is set
        /// only after registration succeeds, so a registration that throws is retried by the next
        /// constructor.
        /// </summary>
        private static bool _ChannelRegistered;

        /// <summary>
        /// Proxy for ordinary calls, made by Activator.GetObject.
        /// </summary>
        private readonly IServiceManager_10 _Remote;
        /// <summary>
        /// Proxy built from LongCallProxy on the same Url as _Remote, used only by RunBackup and
        /// ValidateRevision.
        /// </summary>
        private readonly IServiceManager_10 _LongRemote;

        public readonly string Url;

        /// <param name="channelOptions">Properties of the client channel (such as "timeout" in
        /// milliseconds); the first executor of the process registers the channel with them.</param>
        public ServiceQueryExecutor(string host, int port, IDictionary channelOptions)
        {
            // Registration runs first so that the proxies below find the client channel already in
            // place.
            RegisterChannel(channelOptions);
            Url = string.Format("http://{0}:{1}/{2}", host, port, RemotingServerHelper.ObjectUri);
            // Activator.GetObject only builds a proxy; the agent is first contacted by a method
            // call, so an unreachable host shows up then, not here.
            _Remote = (IServiceManager_10)Activator.GetObject(typeof(IServiceManager_10), Url);
            _LongRemote = (IServiceManager_10)new LongCallProxy(Url).GetTransparentProxy();
        }

        private static void RegisterChannel(IDictionary channelOptions)
        {
            lock (_ChannelLock)
            {
                // Later executors skip registration, so their channelOptions are ignored; the
                // first caller's timeout and other properties apply to every agent.
                if (_ChannelRegistered) return;
                // The options are copied into a new table, so the caller's dictionary is left
                // without the name set below.
                IDictionary props = new Hashtable();
                if (channelOptions != null)
                    foreach (DictionaryEntry option in channelOptions)
                        props[option.Key] = option.Value;
                // Set after the copy, so a "name" entry in channelOptions never takes effect;
                // ChannelServices rejects a second channel with the same name, which the flag also
                // prevents.
                props["name"] = "TalreRix.GuiTool.Client";
                // The binary formatter serializes the calls, with ResponseBufferingSinkProvider
                // chained after it; false asks for no channel security.
                ChannelServices.RegisterChannel(new HttpClientChannel(props, new BinaryClientFormatterSinkProvider { Next = new ResponseBufferingSinkProvider() }), false);
                _ChannelRegistered = true;
            }
        }

        public ServiceQueryResult<HandshakeInfo> Handshake()
        {
            // Like nearly every member below, this goes through _Remote; the result carries either
            // the agent's value or its error text.
            return _Remote.Handshake();
        }

        public ServiceQueryResult<string> GetOption(int configurationItemId)
        {
            return _Remote.GetOption(configurationItemId);
        }

        public ServiceQueryResult SetOption(int configurationItemId, string value)
        {
            return _Remote.SetOption(configurationItemId, value);
        }

        public ServiceQueryResult SetConfigSettings(AgentConfigSettings settings)
        {
            return _Remote.SetConfigSettings(settings);
        }

        public ServiceQueryResult<EGuiState> GetGuiState(Guid sessionId)
        {
            // Polled by DashboardInfoRetriever to learn which dashboard parts changed for this
            // session.
            return _Remote.GetGuiState(sessionId);
        }

        public ServiceQueryResult ResetGuiState(Guid sessionId, EGuiState state)
        {
            // Clears the given flags for the session; DashboardInfoRetriever sends the parts it
            // fetched, minus Tree and Banners.
            return _Remote.ResetGuiState(sessionId, state);
        }

        public ServiceQueryResult<BannerMessage[]> GetBannerMessages(int[] sqlServerIds)
        {
            return _Remote.GetBannerMessages(sqlServerIds);
        }

        /// <summary>
        /// Keyed by the numeric SQL Server id, while the summary and history calls below take the
        /// server's name.
        /// </summary>
        public ServiceQueryResult<DatabaseItemInfo[]> GetDatabasesForSqlServer(int sqlServerId)
        {
            return _Remote.GetDatabasesForSqlServer(sqlServerId);
        }

        public ServiceQueryResult<SummaryInfo> GetSummaryInfo(string sqlServerName, string databaseName)
        {
            // DashboardInfoRetriever passes an empty databaseName when a server, not a database,
            // is selected.
            return _Remote.GetSummaryInfo(sqlServerName, databaseName);
        }

        public ServiceQueryResult<ScheduleGroup[]> GetSchedules(string sqlServerName)
        {
            return _Remote.GetSchedules(sqlServerName);
        }

        // Schedule backups

        public ServiceQueryResult<ScheduleGroup> GetScheduleById(int scheduleGroupId, bool withPasswords)
        {
            // withPasswords is passed to the agent exactly as given.
            return _Remote.GetScheduleById(scheduleGroupId, withPasswords);
        }

        public ServiceQueryResult<int> SaveSchedule(ScheduleGroup group)
        {
            return _Remote.SaveSchedule(group);
        }

        public ServiceQueryResult EnableSchedule(int scheduleGroupId, bool enabled)
        {
            return _Remote.EnableSchedule(scheduleGroupId, enabled);
        }

        public ServiceQueryResult DeleteSchedule(int scheduleGroupId)
        {
            return _Remote.DeleteSchedule(scheduleGroupId);
        }

        public ServiceQueryResult RunScheduledBackup(RunScheduledBackupSettings settings)
        {
            return _Remote.RunScheduledBackup(settings);
        }

        public ServiceQueryResult<TransDriveInfo[]> GetDrives()
        {
            return _Remote.GetDrives();
        }

        public ServiceQueryResult<TransFolderContent> GetFolderContent(string path, TransFileSystemItemType mask, string filter, bool showHidden)
        {
            return _Remote.GetFolderContent(path, mask, filter, showHidden);
        }

        public ServiceQueryResult<string> GetServiceUserName()
        {
            return _Remote.GetServiceUserName();
        }

        public ServiceQueryResult<bool> IsPathExists(string path, bool isFile)
        {
            return _Remote.IsPathExists(path, isFile);
        }

        public ServiceQueryResult CreateFolder(string path)
        {
            return _Remote.CreateFolder(path);
        }

        public ServiceQueryResult<TransRevisionInfo[]> GetRevisionHistory(string sqlServerName, string databaseName, HistoryRange range)
        {
            return _Remote.GetRevisionHistory(sqlServerName, databaseName, range);
        }

        public ServiceQueryResult<ErrorItem[]> GetErrors(string sqlServerName, string databaseName, HistoryRange range)
        {
            return _Remote.GetErrors(sqlServerName, databaseName, range);
        }

        public ServiceQueryResult DismissError(string sqlServerName, ErrorItem error)
        {
            return _Remote.DismissError(sqlServerName, error);
        }

        public ServiceQueryResult<RestoreSummarySectionContent> GetScheduledRestoreTasks(string sqlServerName)
        {
            // DashboardInfoRetriever stores the returned Tasks as the instance's scheduled
            // restoring tasks when there is no error.
            return _Remote.GetScheduledRestoreTasks(sqlServerName);
        }

        // Scheduled restore

        public ServiceQueryResult<int> SaveScheduledRestoreTask(ScheduledRestoreTask task)
        {
            return _Remote.SaveScheduledRestoreTask(task);
        }

        public ServiceQueryResult DeleteScheduledRestoreTask(int taskId)
        {
            return _Remote.DeleteScheduledRestoreTask(taskId);
        }

        public ServiceQueryResult RunScheduledRestoreTask(int taskId)
        {
            return _Remote.RunScheduledRestoreTask(taskId);
        }

        public ServiceQueryResult ValidateDbPassphrases(int[] databaseIds, string passphraseHash)
        {
            return _Remote.ValidateDbPassphrases(databaseIds, passphraseHash);
        }

        public ServiceQueryResult<RestoredRevision[]> GetRestoreHistory(string sqlServerName, string databaseName, HistoryRange range, RevBackupTypeFlags backupTypes, bool onlyFailed)
        {
            // The date range, backup types and failed-only flag come from the dashboard's restore
            // history request details.
            return _Remote.GetRestoreHistory(sqlServerName, databaseName, range, backupTypes, onlyFailed);
        }

        public ServiceQueryResult TryRestoreAgain(int taskId, Guid revisionGuid)
        {
            return _Remote.TryRestoreAgain(taskId, revisionGuid);
        }

        // Restore.

        public ServiceQueryResult<int> QueueTasks(string xmlTasks)
        {
            // The tasks travel as a single XML string, passed unchanged; the result holds an int
            // from the agent.
            return _Remote.QueueTasks(xmlTasks);
        }

        public ServiceQueryResult<SharedLocalBLL.Downloading.QueuedTaskInfo[]> GetRestoreRevisionStates()
        {
            return _Remote.GetRestoreRevisionStates();
        }

        public ServiceQueryResult ChangeDownloadStatus(int taskId, SharedLocalBLL.Downloading.UniversalTaskStatus status)
        {
            return _Remote.ChangeDownloadStatus(taskId, status);
        }

        public ServiceQueryResult DeleteDownloadFromList(int taskId)
        {
            return _Remote.DeleteDownloadFromList(taskId);
        }

        public ServiceQueryResult<string> GetAllActions(int taskId)
        {
            return _Remote.GetAllActions(taskId);
        }

        public ServiceQueryResult ModifyPostAction(int taskId, string xmlActions)
        {
            return _Remote.ModifyPostAction(taskId, xmlActions);
        }

        public ServiceQueryResult<RepositoryBLL.RepoSections.BackupFileInfo[]> GetDataFilesForRevision(SharedLocalBLL.ConfigurationRestore config)
        {
            return _Remote.GetDataFilesForRevision(config);
        }

        public ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
        {
            return _Remote.CanRestoreWithOptions(connectionSettings, restoringSettings);
        }

        public ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings)
        {
            return _Remote.GetDbPropertiesForRestoring(connectionSettings);
        }

        public ServiceQueryResult<SharedLocalBLL.Downloading.QueuedTaskInfo[]> GetDownloadRevisionStates()
        {
            return _Remote.GetDownloadRevisionStates();
        }

        public ServiceQueryResult<TransEmailSettings> GetEmailSettings()
        {
            return _Remote.GetEmailSettings();
        }

        public ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder)
        {
            return _Remote.CanSaveDownloadedFilesToFolder(folder);
        }

        public ServiceQueryResult SetUmsLoginAndPassword(string login, string password)
        {
            return _Remote.SetUmsLoginAndPassword(login, password);
        }

        public ServiceQueryResult<EventMessage> HasActiveTasksForThisFile(string fileName)
        {
            return _Remote.HasActiveTasksForThisFile(fileName);
        }

        public ServiceQueryResult<RepositoryBLL.RepoSections.BackupFileInfo[]> GetRevisionFileList(UploadStorageType locationType, Guid revisionId)
        {
            return _Remote.GetRevisionFileList(locationType, revisionId);
        }

        public ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]> GetDataFilesForDbs(ScheduledRestoreTask task)
        {
            return _Remote.GetDataFilesForDbs(task);
        }

        public ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs(int targetDatabaseId, Guid revisionId)
        {
            return _Remote.GetRestoringLogs(targetDatabaseId, revisionId);
        }

        public ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs2(Guid revisionId, int[] taskIds)
        {
            return _Remote.GetRestoringLogs2(revisionId, taskIds);
        }

        public ServiceQueryResult<RevViewDetailsInfo> GetInfoForViewDetails(string filename, Guid revisionId)
        {
            return _Remote.GetInfoForViewDetails(filename, revisionId);
        }

        public ServiceQueryResult<UploadLocationInfo[]> GetUploadLocations()
        {
            return _Remote.GetUploadLocations();
        }

        // Backup now.

        public ServiceQueryResult RunBackup(RunBackupSettings settings)
        {
            // The only backup call routed through _LongRemote instead of _Remote.
            return _LongRemote.RunBackup(settings);
        }

        public ServiceQueryResult DeleteFromHistory(string sqlServerName, string databaseName)
        {
            return _Remote.DeleteFromHistory(sqlServerName, databaseName);
        }

        public ServiceQueryResult MakeActive(string sqlServerName, string databaseName)
        {
            return _Remote.MakeActive(sqlServerName, databaseName);
        }

        public ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string fileName, Guid revisionId)
        {
            return _Remote.GetRevFileInfo(fileName, revisionId);
        }

        // upload: the upload locations, and the revisions' uploads

        public ServiceQueryResult SaveUploadLocation(UploadLocationInfo info)
        {
            return _Remote.SaveUploadLocation(info);
        }

        public ServiceQueryResult RemoveUploadLocation(int locationId)
        {
            return _Remote.RemoveUploadLocation(locationId);
        }

        public ServiceQueryResult TestUploadLocation(UploadLocationInfo info)
        {
            return _Remote.TestUploadLocation(info);
        }

        public ServiceQueryResult<bool> TestDbUploadPossibility(string sqlServerName, string databaseName, string passphraseHash, bool compress)
        {
            return _Remote.TestDbUploadPossibility(sqlServerName, databaseName, passphraseHash, compress);
        }

        public ServiceQueryResult SkipRevisionUpload(Guid revisionId)
        {
            return _Remote.SkipRevisionUpload(revisionId);
        }

        public ServiceQueryResult<int> AddSqlServerInfo(SqlServerInfo info)
        {
            return _Remote.AddSqlServerInfo(info);
        }

        public ServiceQueryResult UpdateSqlServerInfo(SqlServerInfo info)
        {
            return _Remote.UpdateSqlServerInfo(info);
        }

        public ServiceQueryResult DeleteSqlServerInfo(int sqlServerId)
        {
            return _Remote.DeleteSqlServerInfo(sqlServerId);
        }

        public ServiceQueryResult<bool> IsServiceHasSaPermission(string sqlServerName)
        {
            return _Remote.IsServiceHasSaPermission(sqlServerName);
        }

        public ServiceQueryResult<string> GetAgentServiceUserName(string sqlServerName)
        {
            return _Remote.GetAgentServiceUserName(sqlServerName);
        }

        public ServiceQueryResult<CloudBLL.BLL.CheckUpdateResponse> CheckUpdates()
        {
            // Asks the agent for its update check and returns the response in the agent's result
            // wrapper.
            return _Remote.CheckUpdates();
        }

        public ServiceQueryResult<bool> ValidateUmsConnection(string login, string password)
        {
            return _Remote.ValidateUmsConnection(login, password);
        }

        public ServiceQueryResult<TransNotificationSettings> GetNotificationSettings()
        {
            return _Remote.GetNotificationSettings();
        }

        public ServiceQueryResult ApplyNotificationSettings(TransNotificationSettings settings)
        {
            return _Remote.ApplyNotificationSettings(settings);
        }

        public ServiceQueryResult SendTestMessage(TransEmailSettings settings, string emails)
        {
            return _Remote.SendTestMessage(settings, emails);
        }

        public ServiceQueryResult<long> GetTimeZoneOffset()
        {
            // The offset arrives as a long and is passed on with no conversion.
            return _Remote.GetTimeZoneOffset();
        }

        public ServiceQueryResult<FileBakupSettingsContent> GetFilesBackupTask()
        {
            return _Remote.GetFilesBackupTask();
        }

        public ServiceQueryResult CancelFilesUploading()
        {
            return _Remote.CancelFilesUploading();
        }

        // Files backup and files download

        public ServiceQueryResult<int> SetupFilesBackupTask(FileSetTask task)
        {
            return _Remote.SetupFilesBackupTask(task);
        }

        public ServiceQueryResult DeleteAllFileBackups()
        {
            return _Remote.DeleteAllFileBackups();
        }

        public ServiceQueryResult<FileBackupStatusInfo> GetFileBackupStatusInfo()
        {
            // Status calls for files backup and download; each call is a separate round trip to
            // the agent.
            return _Remote.GetFileBackupStatusInfo();
        }

        public ServiceQueryResult<TransFileServerInfo[]> GetFileServerListFromUms()
        {
            return _Remote.GetFileServerListFromUms();
        }

        public ServiceQueryResult<TransFileSystemItem[]> GetFolderContentFromUms(Guid agentId, int folderId, bool showDeleted)
        {
            return _Remote.GetFolderContentFromUms(agentId, folderId, showDeleted);
        }

        public ServiceQueryResult StartFilesDownload(DownloadFileSetTask task)
        {
            return _Remote.StartFilesDownload(task);
        }

        public ServiceQueryResult<FileDownloadStatusInfo> GetFileDownloadStatusInfo()
        {
            return _Remote.GetFileDownloadStatusInfo();
        }

        public ServiceQueryResult CancelFilesDownloading()
        {
            return _Remote.CancelFilesDownloading();
        }

        public ServiceQueryResult<CloudStorageInfo[]> GetStorageList()
        {
            return _Remote.GetStorageList();
        }

        public ServiceQueryResult SetCurrentStorage(CloudStorageInfo storage)
        {
            return _Remote.SetCurrentStorage(storage);
        }

        public ServiceQueryResult<StorageSpeedTestResult> RunStorageSpeedTest(CloudStorageInfo storage)
        {
            return _Remote.RunStorageSpeedTest(storage);
        }
    
        // account: activation, deactivation and the plan's upgrade

        public ServiceQueryResult ActivateAgent(string login, string password)
        {
            return _Remote.ActivateAgent(login, password);
        }

        public ServiceQueryResult RegisterAccount(CloudBLL.BLL.UserInfoForRegistration info)
        {
            return _Remote.RegisterAccount(info);
        }

        public ServiceQueryResult RestorePassword(string email)
        {
            return _Remote.RestorePassword(email);
        }

        public ServiceQueryResult DeactivateAgent(DeactivationMethod method)
        {
            return _Remote.DeactivateAgent(method);
        }

        public ServiceQueryResult UpgradeToAzurePlan(int storageId)
        {
            return _Remote.UpgradeToAzurePlan(storageId);
        }

        public ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(Guid revisionId, int locationId)
        {
            return _Remote.CanDownloadRevisionSetFromFtp(revisionId, locationId);
        }

        public ServiceQueryResult ValidateRevision(string filename, string passphrase)
        {
            // The other call routed through _LongRemote; every remaining member uses _Remote.
            return _LongRemote.ValidateRevision(filename, passphrase);
        }

        public ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers()
        {
            return _Remote.GetUploadedSqlServers();
        }

        /// <summary>
        /// The _OnPassiveLocation variants add a locationId in front of the usual arguments and
        /// otherwise match the calls they pair with.
        /// </summary>
        public ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers_OnPassiveLocation(int locationId)
        {
            return _Remote.GetUploadedSqlServers_OnPassiveLocation(locationId);
        }

        public ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
        {
            return _Remote.GetUploadedRevisions(databaseId, revCount, dtStart, dtEnd, backupTypeFilter);
        }

        public ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions_OnPassiveLocation(int locationId, int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
        {
            return _Remote.GetUploadedRevisions_OnPassiveLocation(locationId, databaseId, revCount, dtStart, dtEnd, backupTypeFilter);
        }

        public ServiceQueryResult<bool> ValidateRevisionPassphrase(int locationId, Guid revisionId, string passphraseHash)
        {
            // Unlike BaseUploadedRevBrowser's ValidateRevisionPassphrase, this one takes a
            // locationId first.
            return _Remote.ValidateRevisionPassphrase(locationId, revisionId, passphraseHash);
        }
    }
}
