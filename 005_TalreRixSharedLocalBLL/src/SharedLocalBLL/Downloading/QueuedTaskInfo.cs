using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// A queued task as the download and restore lists show it.
	/// </summary>
	[Serializable]
	public class QueuedTaskInfo
	{
		public int TaskId { get; set; }

		public int RootTaskId { get; set; }

		public UniversalTaskType Type { get; set; }

		public UniversalTaskStatus Status { get; set; }

		public static QueuedTaskInfo CreateForTask(BaseTask task)
		{
			return new QueuedTaskInfo
			{
				TaskId = task.Id,
				RootTaskId = task.RootTaskId,
				Type = task.Type,
				Status = task.Status
			};
		}
	}
}
