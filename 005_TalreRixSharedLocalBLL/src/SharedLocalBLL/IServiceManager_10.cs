using System;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// What the agent answers on its Remoting channel.
	/// </summary>
	public interface IServiceManager_10
	{
		/// <summary>
		/// Answers in every access mode; outside Normal, Error holds the safe-mode message.
		/// </summary>
		ServiceQueryResult<HandshakeInfo> Handshake();

		/// <summary>
		/// Value is null when the option has never been set and the agent has no default for it.
		/// </summary>
		ServiceQueryResult<string> GetOption(int configurationItemId);

		ServiceQueryResult SetOption(int configurationItemId, string value);

		/// <summary>
		/// Stores the connection settings; the agent opens its channel with them at its next start.
		/// </summary>
		ServiceQueryResult SetConfigSettings(AgentConfigSettings settings);

		/// <summary>
		/// The parts of the dashboard whose data changed since the GUI session last reset them; a
		/// session the agent has not seen yet gets all of them.
		/// </summary>
		ServiceQueryResult<EGuiState> GetGuiState(Guid sessionId);

		ServiceQueryResult ResetGuiState(Guid sessionId, EGuiState state);

		/// <summary>
		/// The banners for the given registered SQL Servers (by id).
		/// </summary>
		ServiceQueryResult<BannerMessage[]> GetBannerMessages(int[] sqlServerIds);

		ServiceQueryResult<DatabaseItemInfo[]> GetDatabasesForSqlServer(int sqlServerId);

		/// <summary>
		/// The dashboard's data of a registered SQL Server (by name); databaseName empty means the
		/// whole server.
		/// </summary>
		ServiceQueryResult<SummaryInfo> GetSummaryInfo(string sqlServerName, string databaseName);

		ServiceQueryResult<ScheduleGroup[]> GetSchedules(string sqlServerName);

		// Schedule backups

		/// <summary>
		/// The group with that id; withPasswords false leaves its passwords and passphrase empty.
		/// </summary>
		ServiceQueryResult<ScheduleGroup> GetScheduleById(int scheduleGroupId, bool withPasswords);

		/// <summary>
		/// Keeps a new group (Id 0) or replaces the one with its Id; Value is the group's id.
		/// Each enabled schedule's next run is worked out anew.
		/// </summary>
		ServiceQueryResult<int> SaveSchedule(ScheduleGroup group);

		ServiceQueryResult EnableSchedule(int scheduleGroupId, bool enabled);

		ServiceQueryResult DeleteSchedule(int scheduleGroupId);

		/// <summary>
		/// Starts the backup of the settings' databases with the schedule's settings at once.
		/// </summary>
		ServiceQueryResult RunScheduledBackup(RunScheduledBackupSettings settings);

		/// <summary>
		/// The drives of the agent's computer.
		/// </summary>
		ServiceQueryResult<TransDriveInfo[]> GetDrives();

		/// <summary>
		/// The folders and (where the mask asks) files of a folder of the agent's computer whose
		/// names match the filter (empty: all); hidden ones only with showHidden.
		/// </summary>
		ServiceQueryResult<TransFolderContent> GetFolderContent(string path, TransFileSystemItemType mask, string filter, bool showHidden);

		/// <summary>
		/// The account the agent's service runs under, which opens the paths it is given.
		/// </summary>
		ServiceQueryResult<string> GetServiceUserName();

		ServiceQueryResult<bool> IsPathExists(string path, bool isFile);

		/// <summary>
		/// Creates the folder (and those above it) on the agent's computer.
		/// </summary>
		ServiceQueryResult CreateFolder(string path);

		ServiceQueryResult<TransRevisionInfo[]> GetRevisionHistory(string sqlServerName, string databaseName, HistoryRange range);

		ServiceQueryResult<ErrorItem[]> GetErrors(string sqlServerName, string databaseName, HistoryRange range);

		/// <summary>
		/// The error's kind (severity, area, message) is no longer listed for the server.
		/// </summary>
		ServiceQueryResult DismissError(string sqlServerName, ErrorItem error);

		ServiceQueryResult<RestoreSummarySectionContent> GetScheduledRestoreTasks(string sqlServerName);

		// Scheduled restore

		/// <summary>
		/// Keeps a new task (Id 0) or replaces the one with its Id; Value is the task's id.
		/// </summary>
		ServiceQueryResult<int> SaveScheduledRestoreTask(ScheduledRestoreTask task);

		ServiceQueryResult DeleteScheduledRestoreTask(int taskId);

		/// <summary>
		/// Runs the task now, as at one of its times.
		/// </summary>
		ServiceQueryResult RunScheduledRestoreTask(int taskId);

		/// <summary>
		/// Checks the passphrase (its hash, Base64) against the revisions of the cloud databases;
		/// Error names the databases it does not open.
		/// </summary>
		ServiceQueryResult ValidateDbPassphrases(int[] databaseIds, string passphraseHash);

		ServiceQueryResult<RestoredRevision[]> GetRestoreHistory(string sqlServerName, string databaseName, HistoryRange range, RevBackupTypeFlags backupTypes, bool onlyFailed);

		ServiceQueryResult TryRestoreAgain(int taskId, Guid revisionGuid);

		// Restore: the restore wizard's checks and the agent's download/restore queue.

		/// <summary>
		/// Queues the tasks (XmlTaskWorker's text: the first runs, the others follow it); Value is
		/// the first task's id.
		/// </summary>
		ServiceQueryResult<int> QueueTasks(string xmlTasks);

		ServiceQueryResult<Downloading.QueuedTaskInfo[]> GetRestoreRevisionStates();

		/// <summary>
		/// A task set New (Queued) runs again.
		/// </summary>
		ServiceQueryResult ChangeDownloadStatus(int taskId, Downloading.UniversalTaskStatus status);

		/// <summary>
		/// Deletes the task's whole set.
		/// </summary>
		ServiceQueryResult DeleteDownloadFromList(int taskId);

		/// <summary>
		/// The task and its post actions as XmlTaskWorker's text.
		/// </summary>
		ServiceQueryResult<string> GetAllActions(int taskId);

		ServiceQueryResult ModifyPostAction(int taskId, string xmlActions);

		/// <summary>
		/// The database files of a revision of a revision file on the agent's machine.
		/// </summary>
		ServiceQueryResult<RepositoryBLL.RepoSections.BackupFileInfo[]> GetDataFilesForRevision(ConfigurationRestore config);

		/// <summary>
		/// Value is why the restore can't run with these options, or empty.
		/// </summary>
		ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings);

		/// <summary>
		/// The target database as its server reports it; Value is null when there is none.
		/// </summary>
		ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings);

		/// <summary>
		/// The e-mail settings of the agent's notifications; Value is null while none are set.
		/// </summary>
		ServiceQueryResult<TransEmailSettings> GetEmailSettings();

		/// <summary>
		/// Value is why files can't be saved to the folder on the agent's machine, or empty.
		/// </summary>
		ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder);

		ServiceQueryResult<RepositoryBLL.RepoSections.BackupFileInfo[]> GetRevisionFileList(UploadStorageType locationType, Guid revisionId);

		ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]> GetDataFilesForDbs(ScheduledRestoreTask task);

		/// <summary>
		/// The restore logs of the revision restored into a target database; a scheduled restore
		/// task has one target database, so the task's id (RestoredRevision.TaskId) stands for it.
		/// The task ids answered are the ones GetRestoringLogs2 polls.
		/// </summary>
		ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs(int targetDatabaseId, Guid revisionId);

		ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs2(Guid revisionId, int[] taskIds);

		/// <summary>
		/// The revision backed up into the file, for the revision details dialog.
		/// </summary>
		ServiceQueryResult<RevViewDetailsInfo> GetInfoForViewDetails(string filename, Guid revisionId);

		ServiceQueryResult<UploadLocationInfo[]> GetUploadLocations();

		// Backup now.

		/// <summary>
		/// Runs the backup and answers when its revision is written and registered (or failed:
		/// Error holds the reason, which the agent records in its errors too).
		/// </summary>
		ServiceQueryResult RunBackup(RunBackupSettings settings);

		/// <summary>
		/// Forgets the revisions and errors of the server's database.
		/// </summary>
		ServiceQueryResult DeleteFromHistory(string sqlServerName, string databaseName);

		/// <summary>
		/// Creates the database the agent has history of and the server no longer lists.
		/// </summary>
		ServiceQueryResult MakeActive(string sqlServerName, string databaseName);

		/// <summary>
		/// The backup file's header and revisions on the agent's machine; an empty file name means
		/// the file of the registered revision.
		/// </summary>
		ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string fileName, Guid revisionId);

		// upload: the upload locations, and the revisions' uploads

		/// <summary>
		/// Adds the location (Id 0) or changes it.
		/// </summary>
		ServiceQueryResult SaveUploadLocation(UploadLocationInfo info);

		/// <summary>
		/// Forgets the location; the uploads to it not done yet are skipped.
		/// </summary>
		ServiceQueryResult RemoveUploadLocation(int locationId);

		/// <summary>
		/// The agent reaches the location as its uploads will; Error holds the location's refusal.
		/// </summary>
		ServiceQueryResult TestUploadLocation(UploadLocationInfo info);

		/// <summary>
		/// Whether the database's backups can go to the web storage with this passphrase (its
		/// Base64 hash) and compression: those already there must have been made with the same.
		/// </summary>
		ServiceQueryResult<bool> TestDbUploadPossibility(string sqlServerName, string databaseName, string passphraseHash, bool compress);

		/// <summary>
		/// The revision's uploads not done yet (queued, failed, ...) are skipped.
		/// </summary>
		ServiceQueryResult SkipRevisionUpload(Guid revisionId);

		/// <summary>
		/// Registers the SQL Server with the agent; Value is the id the agent gives it.
		/// </summary>
		ServiceQueryResult<int> AddSqlServerInfo(SqlServerInfo info);

		/// <summary>
		/// Stores the display name and login of the registered server with info.Id.
		/// </summary>
		ServiceQueryResult UpdateSqlServerInfo(SqlServerInfo info);

		/// <summary>
		/// Forgets the registered server with that id.
		/// </summary>
		ServiceQueryResult DeleteSqlServerInfo(int sqlServerId);

		/// <summary>
		/// Whether the agent's service account, logging into the server with Windows
		/// authentication, is a sysadmin there. A refused login answers in Error ("Login failed
		/// for user ...").
		/// </summary>
		ServiceQueryResult<bool> IsServiceHasSaPermission(string sqlServerName);

		/// <summary>
		/// The account the agent's service runs under.
		/// </summary>
		ServiceQueryResult<string> GetAgentServiceUserName(string sqlServerName);

		/// <summary>
		/// The update service's answer to the agent, asking as itself (its id, version and
		/// schedule counts).
		/// </summary>
		ServiceQueryResult<CloudBLL.BLL.CheckUpdateResponse> CheckUpdates();
		/// <summary>
		/// Checks the account's login and password with the user-management service.
		/// </summary>
		ServiceQueryResult<bool> ValidateUmsConnection(string login, string password);

		/// <summary>
		/// The agent's e-mail notifications; Value is null while none are set.
		/// </summary>
		ServiceQueryResult<TransNotificationSettings> GetNotificationSettings();

		ServiceQueryResult ApplyNotificationSettings(TransNotificationSettings settings);

		/// <summary>
		/// Sends a test message with these e-mail settings to the ';'-separated addresses.
		/// </summary>
		ServiceQueryResult SendTestMessage(TransEmailSettings settings, string emails);

		/// <summary>
		/// The agent's UTC offset now, in ticks.
		/// </summary>
		ServiceQueryResult<long> GetTimeZoneOffset();

		ServiceQueryResult<FileBakupSettingsContent> GetFilesBackupTask();

		ServiceQueryResult CancelFilesUploading();

		// Files backup and files download

		/// <summary>
		/// Keeps the file backup job and scans it at once; Value is a CloudBLL.BLL.UmsFailReason,
		/// 0 when the job was kept.
		/// </summary>
		ServiceQueryResult<int> SetupFilesBackupTask(FileSetTask task);

		/// <summary>
		/// Deletes every file this agent has backed up from the cloud's file storage.
		/// </summary>
		ServiceQueryResult DeleteAllFileBackups();

		ServiceQueryResult<FileBackupStatusInfo> GetFileBackupStatusInfo();

		/// <summary>
		/// The account's agents whose files the cloud's file storage holds.
		/// </summary>
		ServiceQueryResult<TransFileServerInfo[]> GetFileServerListFromUms();

		/// <summary>
		/// The items backed up by agentId under the storage's folder folderId (0: the roots).
		/// </summary>
		ServiceQueryResult<TransFileSystemItem[]> GetFolderContentFromUms(Guid agentId, int folderId, bool showDeleted);

		ServiceQueryResult StartFilesDownload(DownloadFileSetTask task);

		ServiceQueryResult<FileDownloadStatusInfo> GetFileDownloadStatusInfo();

		ServiceQueryResult CancelFilesDownloading();

		/// <summary>
		/// The account's storage regions, the current one selected.
		/// </summary>
		ServiceQueryResult<CloudStorageInfo[]> GetStorageList();

		ServiceQueryResult SetCurrentStorage(CloudStorageInfo storage);

		ServiceQueryResult<StorageSpeedTestResult> RunStorageSpeedTest(CloudStorageInfo storage);
	
		// account: activation, deactivation and the plan's upgrade, through the user-management
		// service; the account's state is stored only from its answer.

		/// <summary>
		/// Activates the agent under the account of the login (an empty login: an account of its
		/// own, not registered).
		/// </summary>
		ServiceQueryResult ActivateAgent(string login, string password);

		/// <summary>
		/// Registers the account and activates the agent under it.
		/// </summary>
		ServiceQueryResult RegisterAccount(CloudBLL.BLL.UserInfoForRegistration info);

		/// <summary>
		/// The service sends the account's password instructions to its e-mail.
		/// </summary>
		ServiceQueryResult RestorePassword(string email);

		/// <summary>
		/// The service forgets the agent (or the whole account), and the agent its account's state.
		/// </summary>
		ServiceQueryResult DeactivateAgent(DeactivationMethod method);

		/// <summary>
		/// Moves the account's plan to the new storage servers, in the storage region given.
		/// </summary>
		ServiceQueryResult UpgradeToAzurePlan(int storageId);

		// Download: browsing the uploaded revisions, checking a download

		ServiceQueryResult<Downloading.QueuedTaskInfo[]> GetDownloadRevisionStates();

		ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(Guid revisionId, int locationId);

		/// <summary>
		/// Reads every revision of the backup file on the agent's machine with the passphrase.
		/// </summary>
		ServiceQueryResult ValidateRevision(string filename, string passphrase);

		ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers();

		ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers_OnPassiveLocation(int locationId);

		ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter);

		ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions_OnPassiveLocation(int locationId, int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter);

		/// <summary>
		/// Whether the passphrase's hash (Base64) opens the revision uploaded to the location.
		/// </summary>
		ServiceQueryResult<bool> ValidateRevisionPassphrase(int locationId, Guid revisionId, string passphraseHash);

		// download: the wizards' login and download destination pages

		/// <summary>
		/// Error is the web storage's refusal of the account's login and password.
		/// </summary>
		ServiceQueryResult SetUmsLoginAndPassword(string login, string password);

		/// <summary>
		/// Value, where not null, is what the agent's queued tasks say of a download into the file.
		/// </summary>
		ServiceQueryResult<EventMessage> HasActiveTasksForThisFile(string fileName);
	}
}
