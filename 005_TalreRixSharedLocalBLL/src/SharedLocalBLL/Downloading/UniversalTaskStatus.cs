using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Where a queued task stands. A task's run ends Completed (its result says Success),
	/// Failed or Interrupted.
	/// </summary>
	[Serializable]
	public enum UniversalTaskStatus
	{
		New,
		Current,
		OnPause,
		Completed,
		Failed,
		Interrupted,
		CancelPending,
		// download: a task canceled in the Download Manager
		Finished_Canceled,
		Success = Completed,
		Queued = New,
		QueuedUp = New,
		Paused = OnPause
	}
}
