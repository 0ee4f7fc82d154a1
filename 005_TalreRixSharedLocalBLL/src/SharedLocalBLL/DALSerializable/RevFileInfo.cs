using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// What a backup file holds: its header and its revisions, oldest first. A file that does
	/// not exist has FileExists false and nothing else.
	/// </summary>
	[Serializable]
	public class RevFileInfo
	{
		public string FileName;
		public bool FileExists;
		public TransStorageInfo StorageInfo;
		public SmallRevInfo[] Revisions;
	}
}
