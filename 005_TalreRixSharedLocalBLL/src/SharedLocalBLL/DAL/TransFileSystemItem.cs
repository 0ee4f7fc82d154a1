using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	[Serializable]
	public class TransFileSystemItem
	{
		public string Name;

		public TransFileSystemItemType Type;
	}
}
