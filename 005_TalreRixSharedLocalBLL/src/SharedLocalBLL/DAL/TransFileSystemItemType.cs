using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	[Flags]
	public enum TransFileSystemItemType
	{
		Folder = 1,
		File = 2
	}
}
