using System;

namespace TalreRix.StorageSharedTypes
{
	/// <summary>
	/// The kind of backup a revision holds; None where a revision is not known yet.
	/// </summary>
	[Serializable]
	public enum RevBackupType
	{
		None = 0,
		Full = 1,
		Differential = 2,
		TransactionLog = 3,
		Archive = 4
	}
}
