using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Where an upload of a backup to one location stands.
	/// </summary>
	[Serializable]
	public enum UploadStatus
	{
		NotStarted = 0,
		Queued = 1,
		Pending = 2,
		InProgress = 3,
		Paused = 4,
		Success = 5,
		Failed = 6,
		/// <summary>
		/// The user gave the upload up (skipped or canceled it); the agent no longer tries it.
		/// </summary>
		Skipped = 7
	}
}
