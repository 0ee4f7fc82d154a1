using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// What a folder's listing holds (flags), and the kind of one item.
	/// </summary>
	[Flags]
	[Serializable]
	public enum TransFileSystemItemType
	{
		Folder = 1,
		File = 2,
		Folders = Folder,
		NonFolders = File
	}
}
