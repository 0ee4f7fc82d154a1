using System;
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
						_Queue.Insert(postTask);
					}
				}
			}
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
					return _Env.ExecuteMsgBoxTask(msgBoxTask, errorManager);
				return new TaskExecutionResult(UniversalTaskStatus.Failed, string.Format("This queue can't run a {0} task", task.Type));
			}
			catch (Exception ex)
			{
				errorManager.AddError(ex);
				return new TaskExecutionResult(UniversalTaskStatus.Failed, ExceptionProcessing.GetFriendlyMessage(ex).Message);
			}
		}

		/// <summary>
		/// A task set New again is run again.
		/// </summary>
		public void ChangeDownloadStatus(int taskId, UniversalTaskStatus status)
		{
			var task = _Queue.GetTaskById(taskId);
			if (task == null)
				return;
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
			return _Queue.GetAllTasksOfType(UniversalTaskType.DownloadBackup).ToArray();
		}

		public QueuedTaskInfo[] GetRestoreRevisionStates()
		{
			return _Queue.GetAllTasksOfType(UniversalTaskType.RestoreBackup).ToArray();
		}
	}
}
