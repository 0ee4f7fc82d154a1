using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Which backup types a list of uploaded revisions holds.
	/// </summary>
	[Serializable]
	[Flags]
	public enum BackupTypeFilter
	{
		None = 0,
		Full = 1,
		Differential = 2,
		TransactionLog = 4,
		All = Full | Differential | TransactionLog
	}
}
