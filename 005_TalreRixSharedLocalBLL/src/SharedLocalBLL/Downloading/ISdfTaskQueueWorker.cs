using System.Collections.Generic;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Where the queue's tasks are kept.
	/// </summary>
	public interface ISdfTaskQueueWorker
	{
		BaseTask GetTaskById(int taskId);

		/// <summary>
		/// The oldest task that is New, or null.
		/// </summary>
		BaseTask GetNextTask();

		void ChangeStatus(BaseTask task, UniversalTaskStatus status, string message, bool resetState);

		/// <summary>
		/// Gives the task its Id.
		/// </summary>
		void Insert(BaseTask task);

		List<BaseTask> GetAllTasksInSet(int rootTaskId);

		List<QueuedTaskInfo> GetAllTasksOfType(UniversalTaskType taskType);

		void DeleteTask(int taskId);

		void ModifyPostActions(int taskId, string xmlActions);
	}
}
