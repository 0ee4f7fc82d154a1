using System;
using System.Text;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.ErrorListeners;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Restoring;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.AgentBLL.Services.Notifications.Email;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.Restoring
{
	/// <summary>
	/// What the agent's queue gives its tasks: its log, and the restore history (RestoredRevisions)
	/// that each restore writes with its log.
	/// </summary>
	public class AgentTaskManagerEnv : ITaskManagerEnv
	{
		private readonly IErrorManager _ErrorManager;

		public AgentTaskManagerEnv(IErrorManager errorManager)
		{
			_ErrorManager = errorManager;
		}

		public IErrorManager CreateErrorManager(string fileName)
		{
			return _ErrorManager;
		}

		/// <summary>
		/// Mails the task's addresses through the agent's notification e-mail settings.
		/// </summary>
		public TaskExecutionResult ExecuteSendEmailTask(EmailNotifyTask task, IErrorManager errorManager)
		{
			var xml = SettingsStorage.Inst.Configuration.NotificationSettings.GetValue();
			var settings = string.IsNullOrEmpty(xml) ? null : XmlText.FromXml<TransNotificationSettings>(xml);
			if (settings == null || settings.EmailSettings == null)
				return new TaskExecutionResult(UniversalTaskStatus.Failed, "The agent's e-mail notifications are not configured.");
			new SmtpClient(settings.EmailSettings).Send(SmtpClient.SplitEmails(task.Emails), "SQL Cloud Backup restore task",
				string.Format("The restore task {0} on {1} has completed.", task.RootTaskId, Environment.MachineName));
			return new TaskExecutionResult(UniversalTaskStatus.Completed, string.Empty);
		}

		/// <summary>
		/// A service shows no message box: the set's outcome is the task's result, which the GUI's
		/// Download and Restore Managers show.
		/// </summary>
		public TaskExecutionResult ExecuteMsgBoxTask(ShowMsgBoxTask task, IErrorManager errorManager)
		{
			return new TaskExecutionResult(UniversalTaskStatus.Completed, task.Message);
		}

		public TaskExecutionResult ExecuteRestoreTask(RestoreDbTask task, IErrorManager errorManager)
		{
			var storage = SettingsStorage.Inst;
			var server = storage.SqlServers.Find(task.ConnectionSettings.Instance);
			var known = storage.RevRegistrator.Get(task.RevisionGuid);
			var revision = new RestoredRevision
			{
				Guid = task.RevisionGuid,
				Filename = task.BackupFile,
				TargetDbName = task.TargetDbName ?? task.ConnectionSettings.Database,
				BackupType = known != null ? known.BackupType : RevBackupType.Full,
				StorageType = known != null ? known.StorageType : RevStorageType.Talrerix,
				BackupStartedUtc = known != null ? known.StartCreateUtc : task.RevisionDateUtc,
				RevisionSize = known != null ? known.RevisionSize : 0
			};
			var rowId = storage.Restores.StartRestore(task.Id, server != null ? server.Id : 0, revision);
			GuiSessionStates.Raise(EGuiState.RestoreHistory);
			var log = new StringBuilder();
			var status = UniversalTaskStatus.Completed;
			try
			{
				new RestoreStarter().Restore(task, log);
			}
			catch (Exception ex)
			{
				errorManager.AddError(ex);
				log.AppendLine(ExceptionProcessing.GetFriendlyMessage(ex).Message);
				status = UniversalTaskStatus.Failed;
			}
			storage.Restores.FinishRestore(rowId, status == UniversalTaskStatus.Completed ? RestoredRevisionStatus.Restored : RestoredRevisionStatus.Failed, log.ToString());
			GuiSessionStates.Raise(EGuiState.RestoreHistory | EGuiState.Tree);
			return new TaskExecutionResult(status, log.ToString());
		}

		// download: the agent downloads from its FTP locations and its account's cloud storage

		public bool SupportFtpDownload
		{
			get { return true; }
		}

		public BaseDownloader GetFtpDownloader(IErrorManager errorManager, FlatSpyListener errorListener)
		{
			return new Downloading.FtpDownloader(SettingsStorage.Inst);
		}

		/// <summary>
		/// Only an activated agent has an account whose storage it reads.
		/// </summary>
		public CloudDownloader GetCloudDownloader(DownloadTask task)
		{
			return CreateCloudDownloader();
		}

		public static CloudDownloader CreateCloudDownloader()
		{
			int accountId = SettingsStorage.Inst.Configuration.AccountId.GetValue();
			if (accountId == 0)
				throw new KnownException("The agent is not activated.");
			return new CloudDownloader(ConfigItems.DF_UMS_SERVICE_URL, accountId, null, null);
		}
	}
}
