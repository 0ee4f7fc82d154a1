using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// One path of the file backup job, with the files backed up under it and their size.
	/// </summary>
	[Serializable]
	public class FSItemInfo
	{
		public string Path;
		public FileSystemObjectType Type;
		public int TotalFiles;
		public long TotalSize;
	}
}
