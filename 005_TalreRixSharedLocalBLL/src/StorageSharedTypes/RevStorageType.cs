using System;

namespace TalreRix.StorageSharedTypes
{
	/// <summary>
	/// Where a revision's file is kept: the file system or the cloud storage.
	/// </summary>
	[Serializable]
	public enum RevStorageType
	{
		None = 0,
		Fs = 1,
		Talrerix = 2
	}
}
