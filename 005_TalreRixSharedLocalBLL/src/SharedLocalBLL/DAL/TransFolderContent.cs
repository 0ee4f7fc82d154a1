using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	[Serializable]
	public class TransFolderContent
	{
		public TransFileSystemItem[] Items;
	}
}
