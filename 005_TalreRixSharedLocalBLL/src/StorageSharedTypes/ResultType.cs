using System;

namespace TalreRix.StorageSharedTypes
{
	/// <summary>
	/// How an operation on a backup file ended.
	/// </summary>
	[Serializable]
	public enum ResultType
	{
		Successful,
		Failed
	}
}
