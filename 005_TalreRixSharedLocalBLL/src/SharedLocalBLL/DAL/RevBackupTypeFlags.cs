using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Backup types to include in a history request.
	/// </summary>
	[Serializable]
	[Flags]
	public enum RevBackupTypeFlags
	{
		None = 0,
		Full = 1,
		Differential = 2,
		TransactionLog = 4
	}
}
