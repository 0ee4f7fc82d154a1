/*
 * Holds the agent's download and restore tasks in memory and rewrites the whole list to an XML
 * file on each change. Workers take New tasks in id order through GetNextTask and report progress
 * through ChangeStatus and SaveState. Tasks form sets through RootTaskId. Reads and changes of the
 * list lock on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.AgentBLL.Restoring
{
	/// <summary>
	/// The agent's download/restore queue, kept in TaskQueue.xml in its data folder after each
	/// change. A task that was queued or running when the agent stopped comes back Interrupted.
	/// </summary>
	public class AgentTaskQueue : ISdfTaskQueueWorker, IProgressSaver
	{
		private readonly List<BaseTask> _Tasks = new List<BaseTask>();
		private readonly string _FileName;
		private int _NextId = 1;

		public AgentTaskQueue(string fileName)
		{
			_FileName = fileName;
			if (!File.Exists(fileName))
				return;
			try
			{
				// When reading throws InvalidOperationException, the file is deleted and the queue
				// starts empty.
				_Tasks.AddRange(new XmlTaskWorker(null).ReadTasks(File.ReadAllText(fileName)));
			}
			catch (InvalidOperationException)
			{
				IoWorker.DeleteFile(fileName);
			}
			foreach (var task in _Tasks)
			{
				// Tasks cut off by a stop become Interrupted, which GetNextTask never picks, so
				// they do not restart on their own; this change reaches the file only with the
				// next Save.
				if (task.Status == UniversalTaskStatus.New || task.Status == UniversalTaskStatus.Current || task.Status == UniversalTaskStatus.OnPause)
					task.Status = UniversalTaskStatus.Interrupted;
				// Ids continue above the highest loaded one: with ids 3 and 7, the next task gets
				// 8.
				_NextId = Math.Max(_NextId, task.Id + 1);
			}
		}

		public static string GetDefaultFileName()
		{
			return Path.Combine(AppInfo.AppDataLocal, "TaskQueue.xml");
		}

		public BaseTask GetTaskById(int taskId)
		{
			lock (_Tasks)
				return _Tasks.FirstOrDefault(t => t.Id == taskId);
		}

		public BaseTask GetNextTask()
		{
			lock (_Tasks)
				return _Tasks.Where(t => t.Status == UniversalTaskStatus.New).OrderBy(t => t.Id).FirstOrDefault();
		}

		public void ChangeStatus(BaseTask task, UniversalTaskStatus status, string message, bool resetState)
		{
			lock (_Tasks)
			{
				task.Status = status;
				task.ResultLogMessage = message;
				// New and Current stamp the start time, OnPause stamps nothing, and every other
				// status stamps the finish time.
				if (status == UniversalTaskStatus.New || status == UniversalTaskStatus.Current)
					task.DateStartedUtc = DateTime.UtcNow;
				else if (status != UniversalTaskStatus.OnPause)
					task.DateFinishedUtc = DateTime.UtcNow;
				if (resetState)
					task.CurrentState = string.Empty;
				Save();
			}
		}

		public void Insert(BaseTask task)
		{
			lock (_Tasks)
			{
				task.Id = _NextId++;
				// A task without a root becomes the root of its own set.
				if (task.RootTaskId <= 0)
					task.RootTaskId = task.Id;
				_Tasks.Add(task);
				Save();
			}
		}

		public List<BaseTask> GetAllTasksInSet(int rootTaskId)
		{
			lock (_Tasks)
				return _Tasks.Where(t => t.RootTaskId == rootTaskId).OrderBy(t => t.Id).ToList();
		}

		public List<QueuedTaskInfo> GetAllTasksOfType(UniversalTaskType taskType)
		{
			lock (_Tasks)
				return _Tasks.Where(t => t.Type == taskType).OrderBy(t => t.Id).Select(QueuedTaskInfo.CreateForTask).ToList();
		}

		public void DeleteTask(int taskId)
		{
			lock (_Tasks)
			{
				_Tasks.RemoveAll(t => t.Id == taskId);
				Save();
			}
		}

		public void ModifyPostActions(int taskId, string xmlActions)
		{
			lock (_Tasks)
			{
				var task = _Tasks.FirstOrDefault(t => t.Id == taskId);
				if (task == null)
					throw new KnownException(string.Format("Task with Id={0} was not found", taskId));
				task.PostActions = xmlActions;
				Save();
			}
		}

		// download: a download's progress, kept with the task

		public void SaveState(int taskId, long current, long total)
		{
			var task = GetTaskById(taskId);
			// Only the in-memory task is updated; the progress reaches the file with the next
			// change that saves the list.
			if (task != null)
				task.CurrentState = DownloadTask.WriteState(current, total);
		}

		public long GetCurrentPos(int taskId)
		{
			var task = GetTaskById(taskId);
			// -1 means the task is unknown.
			return task != null ? DownloadTask.GetCurrentPosFromState(task.CurrentState).CurrentPos : -1;
		}

		private void Save()
		{
			File.WriteAllText(_FileName, new XmlTaskWorker(null).ToXml(_Tasks, true));
		}
	}
}
