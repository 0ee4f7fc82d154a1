using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Whether an upload location is used for a backup.
	/// </summary>
	[Serializable]
	public enum CommonStatus
	{
		Inactive = 0,
		Active = 1
	}
}
