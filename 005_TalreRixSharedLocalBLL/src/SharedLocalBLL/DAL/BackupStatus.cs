using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How a backup run ended, or that it still runs.
	/// </summary>
	[Serializable]
	public enum BackupStatus
	{
		InProgress = 0,
		Success = 1,
		Failed = 2
	}
}
