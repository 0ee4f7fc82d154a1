using System;

namespace CloudBLL.BLL
{
	/// <summary>
	/// Backup methods.
	/// </summary>
	[Flags]
	public enum BackupAndStorageTypeFlags
	{
		Full = 1,
		Deduplicated = 2,
		Differential = 4,
		TransactionLog = 8
	}
}
