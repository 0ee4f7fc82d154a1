/*
 * Serves the agent's remote calls. Each call runs its body through Execute, which fills a
 * ServiceQueryResult and hands the same object back. Execute checks the access mode first. An
 * exception becomes the result with fail reason ServerErrorType2 and is also logged to the core
 * error manager. The bodies read and write the SettingsStorage, SettingsStorageSR and
 * SettingsStorageFU singletons, the ServiceCore task queue, and the user-management service. Calls
 * that change stored data raise GuiSessionStates flags, which GetGuiState then reports per
 * session. Calls scoped to one server resolve its name with RequireRegistered, so an unknown name
 * fails before any storage is touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.AgentBLL.FilesBackup;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
using TalreRix.AgentBLL.Restoring;
using TalreRix.AgentBLL.Scheduling;
using TalreRix.AgentBLL.Services.Notifications.Email;
using TalreRix.AgentBLL.Uploading;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL.Azure.SpeedTest;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Notifications;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Restoring;
using TalreRix.SharedLocalBLL.Verification;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL.Ums.UmsLight;
using TalreRix.SharedLocalBLL.UmsLight;
using CloudBLL.BLL;
using UmsForAgent;

namespace TalreRix.AgentBLL.Connectivity
{
	/// <summary>
	/// The service the agent publishes on its Remoting channel. Outside the Normal access mode
	/// every call but the handshake answers the safe-mode message; an exception becomes the
	/// result's Error.
	/// </summary>
	public class XmlServiceManager : MarshalByRefObject, IServiceManager_10
	{
		/// <summary>
		/// The published object lives as long as the channel.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public ServiceQueryResult<HandshakeInfo> Handshake()
		{
			// The mode is read once, so Error, FailReason and the identity fields all agree even
			// if AccessMode changes during the call.
			var mode = ServiceManager.AccessMode;
			return new ServiceQueryResult<HandshakeInfo>
			{
				Value = new HandshakeInfo
				{
					Version = RepositoryBLL.AppInfo.Version,
					AccessMode = mode,
					AgentId = mode == ServiceAccessMode.Normal && SettingsStorage.Inst != null ? SettingsStorage.Inst.Configuration.AgentID.GetValue() : Guid.Empty,
					AccountId = mode == ServiceAccessMode.Normal && SettingsStorage.Inst != null ? SettingsStorage.Inst.Configuration.AccountId.GetValue() : 0,
					Account = mode == ServiceAccessMode.Normal && SettingsStorage.Inst != null ? SettingsStorage.Inst.Configuration.GetAccountState(DateTime.UtcNow) : null
				},
				Error = mode == ServiceAccessMode.Normal ? null : ServiceManager.SafeModeErrorMessage,
				FailReason = mode == ServiceAccessMode.Normal ? ServiceFailReason.None : ServiceFailReason.ServerUnavailable
			};
		}

		public ServiceQueryResult<string> GetOption(int configurationItemId)
		{
			return Execute(r => r.Value = SettingsStorage.Inst.Configuration.GetOption(configurationItemId), new ServiceQueryResult<string>());
		}

		/// <summary>
		/// The account's state (activation, plan, storage quota) is the agent's alone: no client sets it.
		/// </summary>
		public ServiceQueryResult SetOption(int configurationItemId, string value)
		{
			return Execute(r =>
			{
				// The refusal is set on Error without throwing. As a result Execute does not log
				// it, and FailReason keeps its default value.
				if (ConfigurationItems.IsAccountState(configurationItemId))
					r.Error = "The account's state is not set by a client.";
				else
					SettingsStorage.Inst.Configuration.SetOption(configurationItemId, value);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult SetConfigSettings(AgentConfigSettings settings)
		{
			return Execute(r => settings.Save(AgentConfigSettings.GetDefaultFileName()), new ServiceQueryResult());
		}

		/// <summary>
		/// The agent logs into the server as it will for its work before it keeps it.
		/// </summary>
		public ServiceQueryResult<int> AddSqlServerInfo(SqlServerInfo info)
		{
			return Execute(r =>
			{
				// The connection is opened and disposed before the server is added. A login
				// failure therefore throws and nothing is stored. On success the result's value is
				// the id that Add returns.
				using (var adapter = new SqlAdapter(info))
					adapter.Open();
				r.Value = SettingsStorage.Inst.SqlServers.Add(info);
			}, new ServiceQueryResult<int>());
		}

		public ServiceQueryResult UpdateSqlServerInfo(SqlServerInfo info)
		{
			return Execute(r => SettingsStorage.Inst.SqlServers.Update(info), new ServiceQueryResult());
		}

		public ServiceQueryResult DeleteSqlServerInfo(int sqlServerId)
		{
			return Execute(r => SettingsStorage.Inst.SqlServers.Delete(sqlServerId), new ServiceQueryResult());
		}

		/// <summary>
		/// The registration asks before the server is registered: an unknown server has none.
		/// </summary>
		public ServiceQueryResult<ScheduleGroup[]> GetSchedules(string sqlServerName)
		{
			return Execute(r =>
			{
				var server = SettingsStorage.Inst.SqlServers.Find(sqlServerName);
				// An unregistered name yields an empty array, not an error. Every returned group
				// has its passwords blanked.
				var groups = server == null ? new List<ScheduleGroup>() : SettingsStorage.Inst.Schedules.GetForSqlServer(server.Id);
				groups.ForEach(HidePasswords);
				r.Value = groups.ToArray();
			}, new ServiceQueryResult<ScheduleGroup[]>());
		}

		// Schedule backups

		public ServiceQueryResult<ScheduleGroup> GetScheduleById(int scheduleGroupId, bool withPasswords)
		{
			return Execute(r =>
			{
				r.Value = SettingsStorage.Inst.Schedules.Get(scheduleGroupId);
				// With withPasswords true, the stored BackupPwd and Passphrase values are returned
				// as they are.
				if (!withPasswords)
					HidePasswords(r.Value);
			}, new ServiceQueryResult<ScheduleGroup>());
		}

		public ServiceQueryResult<int> SaveSchedule(ScheduleGroup group)
		{
			return Execute(r =>
			{
				// The next runs are computed from now before saving, so the stored group carries
				// them. RequireRegistered throws for an unknown server before Save is called.
				ScheduleTimeRule.SetNextRuns(group, DateTime.UtcNow);
				r.Value = SettingsStorage.Inst.Schedules.Save(RequireRegistered(group.SqlServerName), group);
				GuiSessionStates.Raise(EGuiState.ScheduledTasks | EGuiState.Tree);
			}, new ServiceQueryResult<int>());
		}

		public ServiceQueryResult EnableSchedule(int scheduleGroupId, bool enabled)
		{
			return Execute(r =>
			{
				// The group is reloaded, flipped, and its next runs recomputed from now under the
				// new Enabled state before it is saved. Only the ScheduledTasks flag is raised,
				// not Tree.
				var group = SettingsStorage.Inst.Schedules.Get(scheduleGroupId);
				group.Enabled = enabled;
				ScheduleTimeRule.SetNextRuns(group, DateTime.UtcNow);
				SettingsStorage.Inst.Schedules.Save(RequireRegistered(group.SqlServerName), group);
				GuiSessionStates.Raise(EGuiState.ScheduledTasks);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult DeleteSchedule(int scheduleGroupId)
		{
			return Execute(r =>
			{
				SettingsStorage.Inst.Schedules.Delete(scheduleGroupId);
				GuiSessionStates.Raise(EGuiState.ScheduledTasks | EGuiState.Tree);
			}, new ServiceQueryResult());
		}

		/// <summary>
		/// The backups run on a thread of their own: the call answers once they started. The
		/// schedule is the stored group's, as the GUI showed it.
		/// </summary>
		public ServiceQueryResult RunScheduledBackup(RunScheduledBackupSettings settings)
		{
			return Execute(r =>
			{
				// Only the first database's ScheduleGroupId selects the group, so Databases must
				// not be empty. First throws when the group has no schedule of the requested
				// backup type. Both failures happen before the thread starts, so they come back as
				// the result's Error.
				var group = SettingsStorage.Inst.Schedules.Get(settings.Databases[0].ScheduleGroupId);
				var schedule = group.Schedules.First(x => x.BackupType == settings.Schedule.BackupType);
				// Once the thread has started the call returns. Failures inside the run go only to
				// the core error manager and never reach the caller's result.
				ThreadWorker.CreateBackgroundThread(() =>
				{
					try
					{
						new BackupScheduler(SettingsStorage.Inst).Run(group, schedule, settings.Databases, settings.ExecPreBackupScript, settings.StartNewBackupset);
					}
					catch (Exception ex)
					{
						ServiceCore.Instance.CoreErrorManager.AddError(ex);
					}
				}).Start();
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult<string> GetServiceUserName()
		{
			return GetAgentServiceUserName(null);
		}

		public ServiceQueryResult<bool> IsPathExists(string path, bool isFile)
		{
			// The path is normalized first. isFile selects File.Exists or Directory.Exists, so a
			// folder path checked with isFile true answers false.
			return Execute(r => r.Value = isFile ? File.Exists(AgentPath.Normalize(path)) : Directory.Exists(AgentPath.Normalize(path)),
				new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult CreateFolder(string path)
		{
			// Directory.CreateDirectory also creates missing parent folders, and it succeeds if
			// the folder already exists.
			return Execute(r => Directory.CreateDirectory(AgentPath.Normalize(path)), new ServiceQueryResult());
		}

		private static void HidePasswords(ScheduleGroup group)
		{
			foreach (var schedule in group.Schedules)
				schedule.BackupPwd = schedule.Passphrase = string.Empty;
		}

		/// <summary>
		/// The agent logs into the server as its service account (Windows authentication).
		/// </summary>
		public ServiceQueryResult<bool> IsServiceHasSaPermission(string sqlServerName)
		{
			return Execute(r =>
			{
				using (var adapter = new SqlAdapter(new SqlServerInfo { Name = sqlServerName, WinAuth = true }))
				{
					adapter.Open();
					// A failed Open throws, so it becomes Error rather than false. Value is false
					// only when the connection works but CanBackupAndRestore answers no.
					r.Value = adapter.CanBackupAndRestore();
				}
			}, new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult<string> GetAgentServiceUserName(string sqlServerName)
		{
			// The value is the account the agent process runs as, written as the domain and user
			// name joined by a backslash.
			return Execute(r => r.Value = Environment.UserDomainName + "\\" + Environment.UserName, new ServiceQueryResult<string>());
		}

		/// <summary>
		/// The databases the server's schedules back up, and those the agent has backed up (the
		/// restore records are not kept yet).
		/// </summary>
		public ServiceQueryResult<DatabaseItemInfo[]> GetDatabasesForSqlServer(int sqlServerId)
		{
			return Execute(r =>
			{
				SettingsStorage.Inst.SqlServers.Get(sqlServerId);
				// The scheduled databases come first and carry BackedUpDb. Names from the backup
				// history and the restore targets are added after them.
				var databases = SettingsStorage.Inst.Schedules.GetForSqlServer(sqlServerId).SelectMany(x => x.Databases)
					.Select(x => new DatabaseItemInfo { Name = x.DatabaseName, BackedUpDb = x }).ToList();
				foreach (var name in SettingsStorage.Inst.RevRegistrator.GetDatabases(sqlServerId).Concat(SettingsStorage.Inst.Restores.GetTargetDatabases(sqlServerId)))
					if (!databases.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
						databases.Add(new DatabaseItemInfo { Name = name });
				r.Value = databases.ToArray();
			}, new ServiceQueryResult<DatabaseItemInfo[]>());
		}

		public ServiceQueryResult<EGuiState> GetGuiState(Guid sessionId)
		{
			return Execute(r => r.Value = GuiSessionStates.Get(sessionId), new ServiceQueryResult<EGuiState>());
		}

		public ServiceQueryResult ResetGuiState(Guid sessionId, EGuiState state)
		{
			return Execute(r => GuiSessionStates.Reset(sessionId, state), new ServiceQueryResult());
		}

		public ServiceQueryResult<BannerMessage[]> GetBannerMessages(int[] sqlServerIds)
		{
			// The banners come from the stored configuration at the current UTC time, whatever
			// server ids are passed.
			return Execute(r => r.Value = new BannerMessageBuilder(SettingsStorage.Inst.Configuration).Build(DateTime.UtcNow), new ServiceQueryResult<BannerMessage[]>());
		}

		/// <summary>
		/// The status is the worst of the server's (or database's) backups and errors.
		/// </summary>
		public ServiceQueryResult<SummaryInfo> GetSummaryInfo(string sqlServerName, string databaseName)
		{
			return Execute(r =>
			{
				int id = RequireRegistered(sqlServerName);
				var storage = SettingsStorage.Inst;
				var summary = new SummaryInfo { Backups = storage.RevRegistrator.GetSummary(id, databaseName), Events = storage.Errors.GetSummary(id, databaseName) };
				// Any event error gives Error. Otherwise any warning or failed backup gives
				// Warning. For example, 0 errors, 0 warnings and 2 failed backups give Warning.
				summary.GeneralStatus = summary.Events.Errors > 0 ? SummaryStatus.Error
					: summary.Events.Warnings > 0 || summary.Backups.Failed > 0 ? SummaryStatus.Warning : SummaryStatus.Success;
				r.Value = summary;
			}, new ServiceQueryResult<SummaryInfo>());
		}

		public ServiceQueryResult<TransRevisionInfo[]> GetRevisionHistory(string sqlServerName, string databaseName, HistoryRange range)
		{
			// An unregistered server name throws in RequireRegistered, so the result carries its
			// message instead of an empty history.
			return Execute(r => r.Value = SettingsStorage.Inst.RevRegistrator.GetHistory(RequireRegistered(sqlServerName), databaseName, range), new ServiceQueryResult<TransRevisionInfo[]>());
		}

		public ServiceQueryResult<ErrorItem[]> GetErrors(string sqlServerName, string databaseName, HistoryRange range)
		{
			return Execute(r => r.Value = SettingsStorage.Inst.Errors.Get(RequireRegistered(sqlServerName), databaseName, range), new ServiceQueryResult<ErrorItem[]>());
		}

		public ServiceQueryResult DismissError(string sqlServerName, ErrorItem error)
		{
			return Execute(r =>
			{
				// The dismissal is stored before Errors is raised, so a session that reacts to the
				// flag reads the updated list.
				SettingsStorage.Inst.Errors.Dismiss(RequireRegistered(sqlServerName), error);
				GuiSessionStates.Raise(EGuiState.Errors);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult<RestoreSummarySectionContent> GetScheduledRestoreTasks(string sqlServerName)
		{
			return Execute(r =>
			{
				// The tasks come from the scheduled-restore storage, filtered by the registered
				// server's id.
				r.Value = new RestoreSummarySectionContent { Tasks = SettingsStorageSR.Inst.Tasks.GetForSqlServer(RequireRegistered(sqlServerName)).ToArray() };
			}, new ServiceQueryResult<RestoreSummarySectionContent>());
		}

		// Scheduled restore

		public ServiceQueryResult<int> SaveScheduledRestoreTask(ScheduledRestoreTask task)
		{
			return Execute(r =>
			{
				// The server named by the task's target must be registered. The next run is
				// computed from the current UTC time and stored together with the task.
				r.Value = SettingsStorageSR.Inst.Tasks.Save(RequireRegistered(task.Target.Instance), task, ScheduledRestoreWorker.GetNextRunUtc(task, DateTime.UtcNow));
				GuiSessionStates.Raise(EGuiState.ScheduledRestoringTasks);
			}, new ServiceQueryResult<int>());
		}

		public ServiceQueryResult DeleteScheduledRestoreTask(int taskId)
		{
			return Execute(r =>
			{
				SettingsStorageSR.Inst.Tasks.Delete(taskId);
				GuiSessionStates.Raise(EGuiState.ScheduledRestoringTasks);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult RunScheduledRestoreTask(int taskId)
		{
			// The stored entry's Task is handed to ScheduledRestoreWorker.RunTask within the call.
			return Execute(r => ScheduledRestoreWorker.RunTask(SettingsStorageSR.Inst.Tasks.Get(taskId).Task), new ServiceQueryResult());
		}

		/// <summary>
		/// The newest revision of each cloud database must take the passphrase.
		/// </summary>
		public ServiceQueryResult ValidateDbPassphrases(int[] databaseIds, string passphraseHash)
		{
			return Execute(r =>
			{
				var browser = Uploads(Downloading.UploadedRevisionBrowser.CloudLocationId);
				var refused = new List<string>();
				// Only cloud databases whose id is in databaseIds are checked. Ids not found in
				// the cloud are skipped, and a database with no revisions passes.
				foreach (var database in browser.GetSqlServers().SelectMany(x => x.Databases).Where(x => databaseIds.Contains(x.Id)))
				{
					var newest = browser.GetRevisions(database.Id, 1, DateTime.MinValue, DateTime.MaxValue, BackupTypeFilter.All).FirstOrDefault();
					if (newest != null && !browser.ValidatePassphrase(newest.RevisionGuid, passphraseHash))
						refused.Add(database.SqlServerName + "\\" + database.DatabaseName);
				}
				if (refused.Count > 0)
					throw new KnownException(string.Format("The passphrase does not open the backups of {0}.", string.Join(", ", refused.ToArray())));
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult<RestoredRevision[]> GetRestoreHistory(string sqlServerName, string databaseName, HistoryRange range, RevBackupTypeFlags backupTypes, bool onlyFailed)
		{
			return Execute(r => r.Value = SettingsStorage.Inst.Restores.Get(RequireRegistered(sqlServerName), databaseName, range, backupTypes, onlyFailed), new ServiceQueryResult<RestoredRevision[]>());
		}

		public ServiceQueryResult TryRestoreAgain(int taskId, Guid revisionGuid)
		{
			return Execute(r =>
			{
				// The restore record is reset first. The queued task is set back to New only if it
				// is a RestoreDbTask for the same revision. Otherwise only the record changes.
				SettingsStorage.Inst.Restores.TryAgain(taskId, revisionGuid);
				var queued = ServiceCore.Instance.TaskQueueStorage.GetTaskById(taskId) as RestoreDbTask;
				if (queued != null && queued.RevisionGuid == revisionGuid)
					ServiceCore.Instance.TaskQueue.ChangeDownloadStatus(taskId, UniversalTaskStatus.New);
				GuiSessionStates.Raise(EGuiState.RestoreHistory);
			}, new ServiceQueryResult());
		}

		// Restore: the agent's download/restore queue and the restore wizard's checks.

		public ServiceQueryResult<int> QueueTasks(string xmlTasks)
		{
			// The queue parses the XML. Its return value is passed straight back as Value.
			return Execute(r => r.Value = ServiceCore.Instance.TaskQueue.AddTasks(xmlTasks), new ServiceQueryResult<int>());
		}

		public ServiceQueryResult<QueuedTaskInfo[]> GetRestoreRevisionStates()
		{
			return Execute(r => r.Value = ServiceCore.Instance.TaskQueue.GetRestoreRevisionStates(), new ServiceQueryResult<QueuedTaskInfo[]>());
		}

		public ServiceQueryResult<QueuedTaskInfo[]> GetDownloadRevisionStates()
		{
			return Execute(r => r.Value = ServiceCore.Instance.TaskQueue.GetDownloadRevisionStates(), new ServiceQueryResult<QueuedTaskInfo[]>());
		}

		// download: the revisions uploaded to the cloud storage and the FTP locations

		private static Downloading.UploadedRevisionBrowser Uploads(int locationId)
		{
			// Each call builds a fresh browser, so no browsing state is kept between remote calls.
			return new Downloading.UploadedRevisionBrowser(SettingsStorage.Inst, locationId);
		}

		public ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers()
		{
			// The plain variant is the passive-location call with the cloud location id.
			return GetUploadedSqlServers_OnPassiveLocation(Downloading.UploadedRevisionBrowser.CloudLocationId);
		}

		public ServiceQueryResult<UmsSqlServerInfo[]> GetUploadedSqlServers_OnPassiveLocation(int locationId)
		{
			return Execute(r => r.Value = Uploads(locationId).GetSqlServers(), new ServiceQueryResult<UmsSqlServerInfo[]>());
		}

		public ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
		{
			// Same as the passive-location variant, with the location fixed to the cloud id.
			return GetUploadedRevisions_OnPassiveLocation(Downloading.UploadedRevisionBrowser.CloudLocationId, databaseId, revCount, dtStart, dtEnd, backupTypeFilter);
		}

		public ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions_OnPassiveLocation(int locationId, int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
		{
			return Execute(r => r.Value = Uploads(locationId).GetRevisions(databaseId, revCount, dtStart, dtEnd, backupTypeFilter), new ServiceQueryResult<CloudRevisionInfo[]>());
		}

		public ServiceQueryResult<bool> ValidateRevisionPassphrase(int locationId, Guid revisionId, string passphraseHash)
		{
			return Execute(r => r.Value = Uploads(locationId).ValidatePassphrase(revisionId, passphraseHash), new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(Guid revisionId, int locationId)
		{
			// Value reports whether the given location holds the revision. It does not check that
			// the revision can actually be downloaded.
			return Execute(r => r.Value = Uploads(locationId).HasRevision(revisionId), new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult ChangeDownloadStatus(int taskId, UniversalTaskStatus status)
		{
			return Execute(r => ServiceCore.Instance.TaskQueue.ChangeDownloadStatus(taskId, status), new ServiceQueryResult());
		}

		public ServiceQueryResult DeleteDownloadFromList(int taskId)
		{
			return Execute(r => ServiceCore.Instance.TaskQueue.DeleteTask(taskId), new ServiceQueryResult());
		}

		public ServiceQueryResult<string> GetAllActions(int taskId)
		{
			return Execute(r =>
			{
				// An unknown task id throws a KnownException naming the id, which becomes the
				// result's Error.
				var task = ServiceCore.Instance.TaskQueueStorage.GetTaskById(taskId);
				if (task == null)
					throw new KnownException(string.Format("Task with Id={0} was not found", taskId));
				var worker = new XmlTaskWorker(null);
				var tasks = worker.ReadTasks(task.PostActions);
				// The task's post-actions are parsed into a list, and the task itself is put at
				// index 0. The XML therefore lists the main task first, then its post-actions in
				// order.
				tasks.Insert(0, task);
				r.Value = worker.ToXml(tasks, false);
			}, new ServiceQueryResult<string>());
		}

		public ServiceQueryResult ModifyPostAction(int taskId, string xmlActions)
		{
			return Execute(r => ServiceCore.Instance.TaskQueueStorage.ModifyPostActions(taskId, xmlActions), new ServiceQueryResult());
		}

		public ServiceQueryResult<BackupFileInfo[]> GetDataFilesForRevision(ConfigurationRestore config)
		{
			return Execute(r =>
			{
				// The helper's Value, Error and FailReason are copied across as they are. A
				// failure reported this way is not thrown, so Execute does not log it.
				var files = new RestoreStarter().GetDataFilesForRevision(config);
				r.Value = files.Value;
				r.Error = files.Error;
				r.FailReason = files.FailReason;
			}, new ServiceQueryResult<BackupFileInfo[]>());
		}

		public ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
		{
			// Only the helper result's Value is passed on.
			return Execute(r => r.Value = new DownloadRestoreWizardHelper().CanRestoreWithOptions(connectionSettings, restoringSettings).Value, new ServiceQueryResult<string>());
		}

		public ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings)
		{
			return Execute(r => r.Value = new DownloadRestoreWizardHelper().GetDbPropertiesForRestoring(connectionSettings).Value, new ServiceQueryResult<LiveDbProperties>());
		}

		public ServiceQueryResult<TransEmailSettings> GetEmailSettings()
		{
			return Execute(r =>
			{
				// GetNotificationSettings runs its own Execute. Its Error is copied, and with no
				// stored settings the value is null.
				var settings = GetNotificationSettings();
				r.Error = settings.Error;
				r.Value = settings.Value != null ? settings.Value.EmailSettings : null;
			}, new ServiceQueryResult<TransEmailSettings>());
		}

		public ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder)
		{
			return Execute(r => r.Value = new DownloadRestoreWizardHelper().CanSaveDownloadedFilesToFolder(folder).Value, new ServiceQueryResult<string>());
		}

		/// <summary>
		/// The login and password are checked with the web storage; the agent downloads as the
		/// account it is activated for.
		/// </summary>
		public ServiceQueryResult SetUmsLoginAndPassword(string login, string password)
		{
			// The login and password are tested against the default user-management URL, with
			// Guid.Empty as the agent id and no further argument.
			var result = AuthServiceAdapter.TestUmsConnection(ServiceCore.Instance.CoreErrorManager,
				UmsConnectionSettings.Create(ConfigItems.DF_UMS_SERVICE_URL, Guid.Empty, login, password, null));
			// A non-empty Error from the test is rethrown, so it reaches the caller as the
			// result's Error. Nothing is stored when the test succeeds.
			return Execute(r => { if (!string.IsNullOrEmpty(result.Error)) throw new KnownException(result.Error); }, new ServiceQueryResult());
		}

		/// <summary>
		/// A download or restore of the queue not finished yet that writes the file refuses it.
		/// </summary>
		public ServiceQueryResult<EventMessage> HasActiveTasksForThisFile(string fileName)
		{
			// New, Current and OnPause count as unfinished. File names are matched exactly,
			// including case. Value is null when no such task exists, and otherwise holds one
			// Error message.
			return Execute(r => r.Value = ServiceCore.Instance.TaskQueue.GetDownloadRevisionStates()
				.Where(x => x.TargetFileName == fileName && (x.Status == UniversalTaskStatus.New || x.Status == UniversalTaskStatus.Current || x.Status == UniversalTaskStatus.OnPause))
				.Select(x => new EventMessage { Type = EventsType.Error, Message = string.Format("The file {0} is written by a task of the download queue.", fileName) })
				.FirstOrDefault(), new ServiceQueryResult<EventMessage>());
		}

		public ServiceQueryResult ValidateRevision(string filename, string passphrase)
		{
			// Any failed check throws, and Execute turns that into the result's Error.
			return Execute(r => new InlineVerificationExecutor(ServiceCore.Instance.CoreErrorManager).CheckAllRevisions(filename, passphrase), new ServiceQueryResult());
		}

		private static readonly string NoUploadBrowsing = "The agent does not read the database files of the revisions uploaded to the cloud or FTP storages.";

		/// <summary>
		/// The database files of an uploaded revision (a restore straight from the storage), from
		/// the web storage or the first of the agent's FTP locations that holds it.
		/// </summary>
		public ServiceQueryResult<BackupFileInfo[]> GetRevisionFileList(UploadStorageType locationType, Guid revisionId)
		{
			return Execute(r =>
			{
				// Every location type other than Ftp uses the cloud browser. For Ftp, the FTP
				// locations are tried in storage order, and because LINQ is lazy, HasRevision is
				// asked only until one answers true.
				var browser = locationType != UploadStorageType.Ftp ? Uploads(Downloading.UploadedRevisionBrowser.CloudLocationId)
					: SettingsStorage.Inst.UploadLocations.GetAll().Where(x => x.Type == UploadStorageType.Ftp).Select(x => Uploads(x.Id)).FirstOrDefault(x => x.HasRevision(revisionId));
				if (browser == null)
					throw new KnownException(string.Format("No FTP location of the agent holds revision {0}.", revisionId));
				r.Value = browser.GetDataFiles(revisionId);
			}, new ServiceQueryResult<BackupFileInfo[]>());
		}

		public ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]> GetDataFilesForDbs(ScheduledRestoreTask task)
		{
			// This call always fails with the NoUploadBrowsing message.
			return Execute(r => { throw new KnownException(NoUploadBrowsing); }, new ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]>());
		}

		public ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs(int targetDatabaseId, Guid revisionId)
		{
			// The single target database id is wrapped in an array to share GetLogs with
			// GetRestoringLogs2.
			return Execute(r => r.Value = SettingsStorage.Inst.Restores.GetLogs(revisionId, new[] { targetDatabaseId }), new ServiceQueryResult<RestoringLogInfo[]>());
		}

		public ServiceQueryResult<RestoringLogInfo[]> GetRestoringLogs2(Guid revisionId, int[] taskIds)
		{
			return Execute(r => r.Value = SettingsStorage.Inst.Restores.GetLogs(revisionId, taskIds), new ServiceQueryResult<RestoringLogInfo[]>());
		}

		public ServiceQueryResult<RevViewDetailsInfo> GetInfoForViewDetails(string filename, Guid revisionId)
		{
			// The file name is echoed back as given. Only the revision is looked up, by its id.
			return Execute(r => r.Value = new RevViewDetailsInfo { FileName = filename, Revision = SettingsStorage.Inst.RevRegistrator.Get(revisionId) },
				new ServiceQueryResult<RevViewDetailsInfo>());
		}

		// Backup now.

		public ServiceQueryResult RunBackup(RunBackupSettings settings)
		{
			// The backup is started on the request thread. Unlike RunScheduledBackup, no thread is
			// created here.
			return Execute(r => new BackupWorker(SettingsStorage.Inst).Run(settings), new ServiceQueryResult());
		}

		public ServiceQueryResult DeleteFromHistory(string sqlServerName, string databaseName)
		{
			return Execute(r =>
			{
				SettingsStorage.Inst.RevRegistrator.DeleteDatabase(RequireRegistered(sqlServerName), databaseName);
				// The Tree, History and Errors flags are raised together, because the database's
				// history and errors were deleted along with it.
				GuiSessionStates.Raise(EGuiState.Tree | EGuiState.History | EGuiState.Errors);
			}, new ServiceQueryResult());
		}

		/// <summary>
		/// The server lists the database again: it is created anew, empty, for its backups to be
		/// restored into.
		/// </summary>
		public ServiceQueryResult MakeActive(string sqlServerName, string databaseName)
		{
			return Execute(r =>
			{
				// The connection settings come from the stored server entry, not from the caller.
				// The adapter is disposed once the database is created.
				using (var adapter = new SqlAdapter(SettingsStorage.Inst.SqlServers.Get(RequireRegistered(sqlServerName))))
				{
					adapter.Open();
					adapter.CreateDatabase(databaseName);
				}
				GuiSessionStates.Raise(EGuiState.Tree);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string fileName, Guid revisionId)
		{
			return Execute(r =>
			{
				// The revision's stored file name is looked up only when no name is given and the
				// id is not empty. An unknown revision leaves the name as it was.
				if (string.IsNullOrEmpty(fileName) && revisionId != Guid.Empty)
				{
					var revision = SettingsStorage.Inst.RevRegistrator.Get(revisionId);
					fileName = revision != null ? revision.FileName : fileName;
				}
				r.Value = new VerifyAfterDownloadRevInfo { RevInfo = StorageFile.ReadInfo(fileName) };
			}, new ServiceQueryResult<VerifyAfterDownloadRevInfo>());
		}

		/// <summary>
		/// The account's web storage (location 0, which the upload refuses to an agent not
		/// activated) first, then the locations of the main storage.
		/// </summary>
		public ServiceQueryResult<UploadLocationInfo[]> GetUploadLocations()
		{
			return Execute(r =>
			{
				// The cloud entry is built here rather than read from storage, so it is always
				// first and always present.
				var cloud = new UploadLocationInfo { Id = RevisionUploader.CloudLocationId, Type = UploadStorageType.SqlCloud };
				r.Value = new[] { cloud }.Concat(SettingsStorage.Inst.UploadLocations.GetAll()).ToArray();
			}, new ServiceQueryResult<UploadLocationInfo[]>());
		}

		// upload: the upload locations, and the revisions' uploads

		public ServiceQueryResult SaveUploadLocation(UploadLocationInfo info)
		{
			return Execute(r => SettingsStorage.Inst.UploadLocations.Save(info), new ServiceQueryResult());
		}

		public ServiceQueryResult RemoveUploadLocation(int locationId)
		{
			return Execute(r =>
			{
				// The location is removed first, then its revisions' uploads are marked as
				// skipped, and History is raised last.
				SettingsStorage.Inst.UploadLocations.Remove(locationId);
				SettingsStorage.Inst.Uploads.SkipForLocation(locationId);
				GuiSessionStates.Raise(EGuiState.History);
			}, new ServiceQueryResult());
		}

		public ServiceQueryResult TestUploadLocation(UploadLocationInfo info)
		{
			// The given settings are tested as they are, without being saved.
			return Execute(r => RevisionUploader.Create(info).Test(), new ServiceQueryResult());
		}

		public ServiceQueryResult<bool> TestDbUploadPossibility(string sqlServerName, string databaseName, string passphraseHash, bool compress)
		{
			return Execute(r =>
			{
				// RequireRegistered is called here only so an unknown server fails first; its id
				// is not used.
				RequireRegistered(sqlServerName);
				r.Value = new CloudUploader(SettingsStorage.Inst.Configuration).CanAddRevisions(sqlServerName, databaseName, passphraseHash, compress);
			}, new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult SkipRevisionUpload(Guid revisionId)
		{
			return Execute(r =>
			{
				// After the upload is marked as skipped, History is raised so the sessions reread
				// the revision list.
				SettingsStorage.Inst.Uploads.Skip(revisionId);
				GuiSessionStates.Raise(EGuiState.History);
			}, new ServiceQueryResult());
		}

		/// <summary>
		/// The agent asks the update service as itself, with its schedule counts. The version found
		/// is kept for the dashboard's update banner.
		/// </summary>
		public ServiceQueryResult<CheckUpdateResponse> CheckUpdates()
		{
			return Execute(r =>
			{
				var configuration = SettingsStorage.Inst.Configuration;
				var agentId = configuration.AgentID.GetValue();
				var schedules = SettingsStorage.Inst.Schedules.GetAll();
				var settings = UmsConnectionSettings.Create(ConfigItems.DF_UMS_SERVICE_URL, agentId, string.Empty, string.Empty, string.Empty);
				r.Value = new ServiceFactory().CreateAuthServiceAdapter(settings).CheckUpdates(agentId, ProductId,
					new CheckUpdatesAgentInfo { Version = RepositoryBLL.AppInfo.Version, SchedulesCount = schedules.Count, ActiveSchedulesCount = schedules.Count(x => x.Enabled) });
				// Only a successful answer with version info updates the store. Missing strings
				// are stored as empty, which BannerMessageBuilder then treats as "no update".
				if (r.Value != null && r.Value.Type == ResultType.Success && r.Value.VersionInfo != null)
				{
					configuration.NewAgentVersion.SetValue(r.Value.VersionInfo.NewAgentVersion ?? string.Empty);
					configuration.NewAgentVersionUrl.SetValue(r.Value.VersionInfo.NewAgentVersionURL ?? string.Empty);
					GuiSessionStates.Raise(EGuiState.Banners);
				}
			}, new ServiceQueryResult<CheckUpdateResponse>());
		}

		/// <summary>
		/// The account's sign-in is checked by the user-management service, asked as this agent.
		/// </summary>
		public ServiceQueryResult<bool> ValidateUmsConnection(string login, string password)
		{
			return Execute(r =>
			{
				// The service client is disposed after the single ValidateUser call, which
				// identifies this agent by its stored AgentID.
				using (var service = CreateAuthService())
					r.Value = service.ValidateUser(SettingsStorage.Inst.Configuration.AgentID.GetValue(), login, password);
			}, new ServiceQueryResult<bool>());
		}

		public ServiceQueryResult<TransNotificationSettings> GetNotificationSettings()
		{
			return Execute(r =>
			{
				string xml = SettingsStorage.Inst.Configuration.NotificationSettings.GetValue();
				// A missing or empty stored XML leaves Value null, with no Error.
				if (!string.IsNullOrEmpty(xml))
					r.Value = XmlText.FromXml<TransNotificationSettings>(xml);
			}, new ServiceQueryResult<TransNotificationSettings>());
		}

		public ServiceQueryResult ApplyNotificationSettings(TransNotificationSettings settings)
		{
			// The settings are stored as XML text. GetNotificationSettings reads them back with
			// XmlText.FromXml.
			return Execute(r => SettingsStorage.Inst.Configuration.NotificationSettings.SetValue(XmlText.ToXml(settings)), new ServiceQueryResult());
		}

		/// <summary>
		/// Through an SMTP server only: the vendor's notification service is not reached from here.
		/// </summary>
		public ServiceQueryResult SendTestMessage(TransEmailSettings settings, string emails)
		{
			// The address string is split by SmtpClient.SplitEmails. The subject is fixed, and the
			// body names this machine.
			return Execute(r => new SmtpClient(settings).Send(SmtpClient.SplitEmails(emails), "SQL Cloud Backup test message",
				string.Format("This is a test message from the SQL Cloud Backup agent on {0}.", Environment.MachineName)), new ServiceQueryResult());
		}

		public ServiceQueryResult<long> GetTimeZoneOffset()
		{
			// The offset is given in ticks of 100 ns, taken at the current local time so daylight
			// saving counts. For example, UTC+2 gives 72,000,000,000.
			return Execute(r => r.Value = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Ticks, new ServiceQueryResult<long>());
		}

		/// <summary>
		/// The job kept in the files-upload storage, and for an activated agent the account's
		/// current storage region.
		/// </summary>
		public ServiceQueryResult<FileBakupSettingsContent> GetFilesBackupTask()
		{
			return Execute(r =>
			{
				DateTime lastScanUtc;
				r.Value = new FileBakupSettingsContent { Task = SettingsStorageFU.Inst.FileBackup.GetTask(out lastScanUtc) };
				// An agent that is not activated gets only the stored task, and the storage region
				// is not asked for.
				if (SettingsStorage.Inst.Configuration.AccountId.GetValue() == 0)
					return;
				var storages = GetStorageList();
				if (!string.IsNullOrEmpty(storages.Error))
					throw new KnownException(storages.Error);
				// A storage-list failure is rethrown. If no region is selected, Storage stays
				// null.
				r.Value.Storage = storages.Value.FirstOrDefault(x => x.IsSelected);
			}, new ServiceQueryResult<FileBakupSettingsContent>());
		}

		/// <summary>
		/// Disables the file backup job: it is removed, and a pass that runs ends after its
		/// current file.
		/// </summary>
		public ServiceQueryResult CancelFilesUploading()
		{
			return Execute(r =>
			{
				// The stored task is deleted first. The running uploader is cancelled only when a
				// ServiceCore instance exists.
				SettingsStorageFU.Inst.FileBackup.DeleteTask();
				if (ServiceCore.Instance != null)
					ServiceCore.Instance.FilesUploader.Cancel();
			}, new ServiceQueryResult());
		}

		// Files backup and files download

		/// <summary>
		/// Files already kept in the cloud must have been encrypted with the job's passphrase;
		/// else Value is WrongEncryptionPassword and nothing is kept.
		/// </summary>
		public ServiceQueryResult<int> SetupFilesBackupTask(FileSetTask task)
		{
			return Execute(r =>
			{
				// FilesUploader.RequireActivated is called before the service is asked. A null
				// passphrase is hashed as an empty string.
				FilesUploader.RequireActivated();
				using (var service = CreateAuthService())
					r.Value = service.ValidateFilesPassphrase(SettingsStorage.Inst.Configuration.AgentID.GetValue(), Cryptography.GetMd5Hash(task.Passphrase ?? string.Empty));
				// Only an answer of zero saves the task. Any other value is returned unchanged,
				// without an Error.
				if (r.Value == 0)
					SettingsStorageFU.Inst.FileBackup.SaveTask(task);
			}, new ServiceQueryResult<int>());
		}

		public ServiceQueryResult DeleteAllFileBackups()
		{
			return Execute(r =>
			{
				FilesUploader.RequireActivated();
				using (var service = CreateAuthService())
					service.DeleteAllFiles(SettingsStorage.Inst.Configuration.AgentID.GetValue());
				SettingsStorageFU.Inst.FileBackup.ClearUploaded();
			}, new ServiceQueryResult());
		}

		/// <summary>
		/// For each path of the job, the files uploaded under it (their newest versions) and
		/// their size.
		/// </summary>
		public ServiceQueryResult<FileBackupStatusInfo> GetFileBackupStatusInfo()
		{
			return Execute(r =>
			{
				DateTime lastScanUtc;
				var task = SettingsStorageFU.Inst.FileBackup.GetTask(out lastScanUtc);
				var uploaded = SettingsStorageFU.Inst.FileBackup.GetUploaded();
				r.Value = new FileBackupStatusInfo { Task = task, AllDataLoaded = task != null, LastScanUtc = lastScanUtc, RootItems = new FSItemInfo[0] };
				if (task != null)
					r.Value.RootItems = Array.ConvertAll(task.Template.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), path =>
					{
						// A file counts under a path when its key equals the path or starts with
						// the path plus a backslash, ignoring case. TrimEnd keeps "C:\" from
						// becoming "C:\\". So "C:\Data" matches "C:\Data\a.txt" but not
						// "C:\DataOld\b.txt".
						var files = uploaded.Where(x => x.Key.Equals(path, StringComparison.OrdinalIgnoreCase) || x.Key.StartsWith(path.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase)).ToArray();
						return new FSItemInfo
						{
							Path = path, TotalFiles = files.Length, TotalSize = files.Sum(x => x.Value.Size),
							Type = File.Exists(AgentPath.Normalize(path)) ? FileSystemObjectType.File : FileSystemObjectType.Directory
						};
					});
			}, new ServiceQueryResult<FileBackupStatusInfo>());
		}

		/// <summary>
		/// The machine's drives; a drive that can't be read is left out.
		/// </summary>
		public ServiceQueryResult<TransDriveInfo[]> GetDrives()
		{
			return Execute(r => r.Value = DriveInfo.GetDrives().Where(x => x.IsReady).Select(x => new TransDriveInfo { Name = x.Name, Type = x.DriveType }).ToArray(),
				new ServiceQueryResult<TransDriveInfo[]>());
		}

		public ServiceQueryResult<TransFolderContent> GetFolderContent(string path, TransFileSystemItemType type, string mask, bool showHidden)
		{
			return Execute(r =>
			{
				// "C:" gets a backslash added because on Windows a bare drive letter means the
				// current folder of that drive, not its root.
				var folder = new DirectoryInfo(AgentPath.Normalize(path.EndsWith(":") ? path + "\\" : path));
				var items = new List<TransFileSystemItem>();
				if ((type & TransFileSystemItemType.Folder) != 0)
					items.AddRange(folder.GetDirectories().Select(x => Item(x, TransFileSystemItemType.Folder)));
				if ((type & TransFileSystemItemType.File) != 0)
					items.AddRange(folder.GetFiles(string.IsNullOrEmpty(mask) ? "*" : mask).Select(x => Item(x, TransFileSystemItemType.File)));
				r.Value = new TransFolderContent { Items = items.Where(x => showHidden || !x.Hidden).OrderBy(x => x.Name, StringComparer.OrdinalIgnoreCase).ToArray() };
			}, new ServiceQueryResult<TransFolderContent>());
		}

		private static TransFileSystemItem Item(FileSystemInfo info, TransFileSystemItemType type)
		{
			// An item is Hidden when its attributes include the Hidden flag. System or other
			// attributes do not count.
			return new TransFileSystemItem { Name = info.Name, Type = type, Hidden = (info.Attributes & FileAttributes.Hidden) != 0 };
		}

		public ServiceQueryResult<TransFileServerInfo[]> GetFileServerListFromUms()
		{
			return Execute(r =>
			{
				// The account id returned by RequireActivated is passed to the service. A null
				// array from the service becomes an empty result.
				int accountId = FilesUploader.RequireActivated();
				using (var service = CreateAuthService())
					r.Value = Array.ConvertAll(service.GetFileServers(SettingsStorage.Inst.Configuration.AgentID.GetValue(), accountId) ?? new UMS.SharedTypes.FileServerInfo[0],
						x => new TransFileServerInfo { AgentId = x.AgentId.ToString(), DisplayName = x.DisplayName });
			}, new ServiceQueryResult<TransFileServerInfo[]>());
		}

		public ServiceQueryResult<TransFileSystemItem[]> GetFolderContentFromUms(Guid agentId, int folderId, bool showDeleted)
		{
			return Execute(r =>
			{
				FilesUploader.RequireActivated();
				// The agentId parameter names the agent whose uploads are browsed, while the
				// stored AgentID identifies the caller. Any entity type other than File is
				// reported as Folder.
				using (var service = CreateAuthService())
					r.Value = Array.ConvertAll(service.GetUploadedFolderContent(SettingsStorage.Inst.Configuration.AgentID.GetValue(), agentId, folderId, showDeleted) ?? new UMS.SharedTypes.UploadedFileForDownload[0],
						x => new TransFileSystemItem
						{
							Name = x.Name, Id = x.Id, TreeId = x.TreeId,
							Type = x.EntityType == UMS.SharedTypes.FileSystemObjectType.File ? TransFileSystemItemType.File : TransFileSystemItemType.Folder
						});
			}, new ServiceQueryResult<TransFileSystemItem[]>());
		}

		public ServiceQueryResult StartFilesDownload(DownloadFileSetTask task)
		{
			// The downloader is built with the default service URL and the core error manager, and
			// is started with the given task.
			return Execute(r => new FilesDownloader(ConfigItems.DF_UMS_SERVICE_URL, ServiceCore.Instance.CoreErrorManager).Start(task), new ServiceQueryResult());
		}

		public ServiceQueryResult<FileDownloadStatusInfo> GetFileDownloadStatusInfo()
		{
			return Execute(r => r.Value = FilesDownloader.GetStatus(), new ServiceQueryResult<FileDownloadStatusInfo>());
		}

		public ServiceQueryResult CancelFilesDownloading()
		{
			return Execute(r => FilesDownloader.Cancel(), new ServiceQueryResult());
		}

		public ServiceQueryResult<CloudStorageInfo[]> GetStorageList()
		{
			// Each region from GetAvailableStorages is copied into a CloudStorageInfo. No regions
			// gives an empty array.
			return Execute(r => r.Value = Array.ConvertAll(GetAvailableStorages(),
				x => new CloudStorageInfo(x.Id, x.Name, x.IsSelected, x.UploadSpeed, x.DownloadSpeed)), new ServiceQueryResult<CloudStorageInfo[]>());
		}

		public ServiceQueryResult SetCurrentStorage(CloudStorageInfo storage)
		{
			return Execute(r =>
			{
				// Only the region's id is sent. The region is not checked against the available
				// list here.
				using (var service = CreateAuthService())
					service.SetCurrentStorage(SettingsStorage.Inst.Configuration.AgentID.GetValue(), storage.Id);
			}, new ServiceQueryResult());
		}

		/// <summary>
		/// Writes a test blob of 5 MB into the region's container and reads it back.
		/// </summary>
		public ServiceQueryResult<StorageSpeedTestResult> RunStorageSpeedTest(CloudStorageInfo storage)
		{
			return Execute(r =>
			{
				// The region is looked up by id in the current available list, so only its id is
				// taken from the caller.
				var info = Array.Find(GetAvailableStorages(), x => x.Id == storage.Id);
				if (info == null)
					throw new KnownException(string.Format("Storage region {0} is not available.", storage.Name));
				// The tester gets an error manager with no listeners. Its failures surface only
				// through ErrorMessage, which is rethrown below and then logged by Execute.
				var tester = new StorageSpeedTester(5242880L, new RepositoryBLL.Interfaces.ErrorManager(new IErrorListener[0]));
				tester.Run(info.ServiceContainerUrl, info.TestBlobName);
				if (!string.IsNullOrEmpty(tester.ErrorMessage))
					throw new KnownException(tester.ErrorMessage);
				r.Value = new StorageSpeedTestResult { UploadSpeed = tester.UploadSpeed, DownloadSpeed = tester.DownloadSpeed };
			}, new ServiceQueryResult<StorageSpeedTestResult>());
		}

		// account: activation, deactivation and the plan's upgrade (AccountActivator)

		public ServiceQueryResult ActivateAgent(string login, string password)
		{
			return Execute(r => Account().Activate(login, password), new ServiceQueryResult());
		}

		public ServiceQueryResult RegisterAccount(UserInfoForRegistration info)
		{
			return Execute(r => Account().Register(info), new ServiceQueryResult());
		}

		public ServiceQueryResult RestorePassword(string email)
		{
			return Execute(r => Account().RestorePassword(email), new ServiceQueryResult());
		}

		public ServiceQueryResult DeactivateAgent(DeactivationMethod method)
		{
			return Execute(r => Account().Deactivate(method), new ServiceQueryResult());
		}

		public ServiceQueryResult UpgradeToAzurePlan(int storageId)
		{
			return Execute(r => Account().UpgradeToAzurePlan(storageId), new ServiceQueryResult());
		}

		private static AccountActivator Account()
		{
			// Every account call builds a fresh activator over the stored configuration and the
			// default service URL.
			return new AccountActivator(SettingsStorage.Inst.Configuration, ConfigItems.DF_UMS_SERVICE_URL);
		}

		private static UMS.SharedTypes.StorageInfo[] GetAvailableStorages()
		{
			using (var service = CreateAuthService())
				return service.GetAvailableStorages(SettingsStorage.Inst.Configuration.AgentID.GetValue()) ?? new UMS.SharedTypes.StorageInfo[0];
		}

		private static AuthenticationService CreateAuthService()
		{
			return new AuthenticationService(ConfigItems.DF_UMS_SERVICE_URL);
		}

		/// <summary>
		/// The product's id in update checks, as the GUI sends it.
		/// </summary>
		private const int ProductId = 16;

		/// <summary>
		/// The registered server's id.
		/// </summary>
		private static int RequireRegistered(string sqlServerName)
		{
			// The name is looked up through SqlServers.Find. When it returns null, the
			// KnownException message includes the name.
			var server = SettingsStorage.Inst.SqlServers.Find(sqlServerName);
			if (server == null)
				throw NotRegistered(sqlServerName);
			return server.Id;
		}

		private static Exception NotRegistered(string sqlServer)
		{
			return new KnownException(string.Format("SQL Server {0} is not registered in this agent.", sqlServer));
		}

		/// <summary>
		/// The body fills the given result object, which is then returned. Values the body set
		/// before throwing remain in the result.
		/// </summary>
		private static TResult Execute<TResult>(Action<TResult> body, TResult result)
			where TResult : ServiceQueryResult
		{
			if (ServiceManager.AccessMode != ServiceAccessMode.Normal)
			{
				result.Error = ServiceManager.SafeModeErrorMessage;
				result.FailReason = ServiceFailReason.ServerUnavailable;
				return result;
			}
			try
			{
				// The body may set Error without throwing, as SetOption does. In that case
				// FailReason is left alone and nothing is logged.
				body(result);
			}
			catch (Exception ex)
			{
				result.Error = ex.Message;
				result.FailReason = ServiceFailReason.ServerErrorType2;
				// The exception is logged only when a ServiceCore instance exists. The result is
				// filled either way.
				if (ServiceCore.Instance != null)
					ServiceCore.Instance.CoreErrorManager.AddError(ex);
			}
			return result;
		}
	}
}
