using System;
using System.Linq;
using System.Threading;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Runs the queue's New tasks one at a time, oldest first, on a background thread that ends
	/// when none is left. When a task has completed, its post actions join its set as New tasks.
	/// </summary>
	public class TaskQueueManager
	{
		private const string LogFileName = "TaskQueue.log";

		private readonly ISdfTaskQueueWorker _Queue;
		private readonly ITaskManagerEnv _Env;
		private readonly object _Lock = new object();
		private Thread _Thread;

		public TaskQueueManager(ISdfTaskQueueWorker queue, ITaskManagerEnv env)
		{
			_Queue = queue;
			_Env = env;
		}

		/// <summary>
		/// Starts the worker thread unless it is running.
		/// </summary>
		public void Start()
		{
			lock (_Lock)
			{
				if (_Thread != null)
					return;
				_Thread = ThreadWorker.CreateBackgroundThread(Run);
				_Thread.Start();
			}
		}

		private void Run()
		{
			while (true)
			{
				BaseTask task;
				lock (_Lock)
				{
					task = _Queue.GetNextTask();
					if (task == null)
					{
						_Thread = null;
						return;
					}
					_Queue.ChangeStatus(task, UniversalTaskStatus.Current, string.Empty, false);
				}
				var errorManager = _Env.CreateErrorManager(LogFileName);
				var result = Execute(task, errorManager);
				_Queue.ChangeStatus(task, result.Status, result.Message, false);
				if (result.Status == UniversalTaskStatus.Completed)
				{
					foreach (var postTask in new XmlTaskWorker(errorManager).ReadTasks(task.PostActions))
					{
						postTask.RootTaskId = task.RootTaskId;
						// a download into a folder is verified, restored and deleted in the file that it saved
						var validate = postTask as ValidateIntegrityTask;
						if (validate != null)
							validate.BackupFile = SavedFile(task, validate.BackupFile);
						var restore = postTask as RestoreDbTask;
						if (restore != null)
							restore.BackupFile = SavedFile(task, restore.BackupFile);
						var delete = postTask as DeleteFileTask;
						if (delete != null)
							delete.FileName = SavedFile(task, delete.FileName);
						_Queue.Insert(postTask);
					}
				}
			}
		}

		/// <summary>
		/// A path that names no file (a folder, or none) after a download is the file it saved.
		/// </summary>
		private static string SavedFile(BaseTask task, string path)
		{
			return task is DownloadTask && string.IsNullOrEmpty(System.IO.Path.GetFileName(path)) ? ((DownloadTask)task).TargetPath : path;
		}

		/// <summary>
		/// The queue runs the notifications through its environment; a task that it has no runner
		/// for fails.
		/// </summary>
		private TaskExecutionResult Execute(BaseTask task, IErrorManager errorManager)
		{
			try
			{
				var emailTask = task as EmailNotifyTask;
				if (emailTask != null)
					return _Env.ExecuteSendEmailTask(emailTask, errorManager);
				var msgBoxTask = task as ShowMsgBoxTask;
				if (msgBoxTask != null)
				{
					msgBoxTask.Message = Outcome(task.RootTaskId);
					return _Env.ExecuteMsgBoxTask(msgBoxTask, errorManager);
				}
				var restoreTask = task as RestoreDbTask;
				if (restoreTask != null)
					return _Env.ExecuteRestoreTask(restoreTask, errorManager);
				var downloadTask = task as DownloadTask;
				if (downloadTask != null)
					return ExecuteDownloadTask(downloadTask, errorManager);
				var validateTask = task as ValidateIntegrityTask;
				if (validateTask != null)
				{
					Restoring.RestoreStarter.CheckRevision(validateTask.BackupFile, Guid.Empty, validateTask.PassPhrase);
					return new TaskExecutionResult(UniversalTaskStatus.Completed, "The backup file is valid.");
				}
				var scriptTask = task as RunSqlScriptTask;
				if (scriptTask != null)
				{
					Restoring.RestoreStarter.RunScript(scriptTask);
					return new TaskExecutionResult(UniversalTaskStatus.Completed, string.Empty);
				}
				var deleteTask = task as DeleteFileTask;
				if (deleteTask != null)
				{
					// after a failed restore of its set the file is kept, unless it goes anyway
					if (!deleteTask.Anyway && _Queue.GetAllTasksInSet(task.RootTaskId).Any(t => t is RestoreDbTask && t.Status == UniversalTaskStatus.Failed))
						return new TaskExecutionResult(UniversalTaskStatus.Completed, "The restore failed: the file is kept.");
					IoWorker.DeleteFile(deleteTask.FileName);
					return new TaskExecutionResult(UniversalTaskStatus.Completed, string.Empty);
				}
				return new TaskExecutionResult(UniversalTaskStatus.Failed, string.Format("This queue can't run a {0} task", task.Type));
			}
			catch (Exception ex)
			{
				errorManager.AddError(ex);
				return new TaskExecutionResult(UniversalTaskStatus.Failed, ExceptionProcessing.GetFriendlyMessage(ex).Message);
			}
		}

		/// <summary>
		/// The set's outcome: its restore's database (else its download's), done or failed.
		/// </summary>
		private string Outcome(int rootTaskId)
		{
			var set = _Queue.GetAllTasksInSet(rootTaskId);
			var restore = set.OfType<RestoreDbTask>().FirstOrDefault();
			return string.Format("The {0} of the database {1} has {2}.", restore != null ? "restore" : "download",
				restore != null ? restore.TargetDbName : set.OfType<DownloadTask>().First().DbName,
				set.Any(t => t.Status == UniversalTaskStatus.Failed) ? "failed" : "completed");
		}

		/// <summary>
		/// Download: the backup comes from its FTP location or the cloud storage; the
		/// downloader stops when the task is paused or canceled.
		/// </summary>
		private TaskExecutionResult ExecuteDownloadTask(DownloadTask task, IErrorManager errorManager)
		{
			BaseDownloader downloader;
			if (task.LocationType == DAL.UploadStorageType.Ftp)
			{
				if (!_Env.SupportFtpDownload)
					return new TaskExecutionResult(UniversalTaskStatus.Failed, "Only an agent downloads from an FTP server.");
				downloader = _Env.GetFtpDownloader(errorManager, null);
			}
			else
				downloader = _Env.GetCloudDownloader(task);
			return downloader.Download(task, _Queue as IProgressSaver, () =>
			{
				var queued = _Queue.GetTaskById(task.Id);
				return queued != null ? queued.Status : UniversalTaskStatus.Finished_Canceled;
			});
		}

		/// <summary>
		/// Queues the tasks (XmlTaskWorker's text) as one set: the first is run, the others are its
		/// post actions. Answers the first task's Id.
		/// </summary>
		public int AddTasks(string xmlTasks)
		{
			var worker = new XmlTaskWorker(null);
			var tasks = worker.ReadTasks(xmlTasks);
			if (tasks.Count == 0)
				throw new ArgumentException("No task to queue.");
			var first = tasks[0];
			tasks.RemoveAt(0);
			first.Status = UniversalTaskStatus.New;
			first.RootTaskId = 0;
			first.PostActions = worker.ToXml(tasks, false);
			_Queue.Insert(first);
			Start();
			return first.Id;
		}

		/// <summary>
		/// A task set New again is run again; a cancel asked for a task that is not running ends it
		/// canceled at once; a running one keeps CancelPending until its run ends.
		/// </summary>
		public void ChangeDownloadStatus(int taskId, UniversalTaskStatus status)
		{
			var task = _Queue.GetTaskById(taskId);
			if (task == null)
				return;
			if (status == UniversalTaskStatus.CancelPending && task.Status != UniversalTaskStatus.Current)
				status = UniversalTaskStatus.Finished_Canceled;
			_Queue.ChangeStatus(task, status, string.Empty, false);
			if (status == UniversalTaskStatus.New)
				Start();
		}

		/// <summary>
		/// Deletes the task's whole set.
		/// </summary>
		public void DeleteTask(int taskId)
		{
			var task = _Queue.GetTaskById(taskId);
			if (task == null)
				return;
			foreach (var setTask in _Queue.GetAllTasksInSet(task.RootTaskId))
				_Queue.DeleteTask(setTask.Id);
		}

		public QueuedTaskInfo[] GetDownloadRevisionStates()
		{
			return WithActiveItems(_Queue.GetAllTasksOfType(UniversalTaskType.DownloadBackup));
		}

		public QueuedTaskInfo[] GetRestoreRevisionStates()
		{
			return WithActiveItems(_Queue.GetAllTasksOfType(UniversalTaskType.RestoreBackup));
		}

		/// <summary>
		/// Each task with the post action of its set that runs now, or the set's message once it has
		/// run (the GUI shows the agent's).
		/// </summary>
		private QueuedTaskInfo[] WithActiveItems(System.Collections.Generic.List<QueuedTaskInfo> states)
		{
			foreach (var state in states)
				foreach (var task in _Queue.GetAllTasksInSet(state.RootTaskId))
					if (task.Id != state.TaskId && (task.Status == UniversalTaskStatus.Current || task is ShowMsgBoxTask && task.Status == UniversalTaskStatus.Completed))
						state.ActiveItem = QueuedTaskInfo.CreateForTask(task);
			return states.ToArray();
		}
	}
}
