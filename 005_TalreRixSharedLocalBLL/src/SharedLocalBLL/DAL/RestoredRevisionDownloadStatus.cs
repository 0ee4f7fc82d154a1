using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Where downloading a revision for a restore stands.
	/// </summary>
	[Serializable]
	public enum RestoredRevisionDownloadStatus
	{
		None = 0,
		Scheduled = 1,
		InProgress = 2,
		Failed = 3,
		Cancelled = 4
	}
}
