using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// What checking a backup file after the backup found.
	/// </summary>
	[Serializable]
	public enum ValidationStatus
	{
		None = 0,
		Warning = 1
	}
}
