using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Where restoring a revision stands.
	/// </summary>
	[Serializable]
	public enum RestoredRevisionStatus
	{
		Restoring = 0,
		Restored = 1,
		Failed = 2,
		Skipped = 3,
		Cancelled = 4
	}
}
