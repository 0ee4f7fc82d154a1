namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// How a task's run ended, and the message for its log.
	/// </summary>
	public class TaskExecutionResult
	{
		public readonly UniversalTaskStatus Status;

		public readonly string Message;

		public TaskExecutionResult(UniversalTaskStatus status, string message)
		{
			Status = status;
			Message = message;
		}
	}
}
