using System;

namespace TalreRix.SharedTypes.Storage
{
	/// <summary>
	/// The transformations a backup file's revisions pass through between the SQL Server backup
	/// and the file: compressed first, then encrypted.
	/// </summary>
	[Serializable]
	[Flags]
	public enum StorageChainNodes
	{
		None = 0,
		Compression = 1,
		Encryption = 2
	}
}
