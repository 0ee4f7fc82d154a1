using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The folders and files of a folder of the agent's computer.
	/// </summary>
	[Serializable]
	public class TransFolderContent
	{
		public TransFileSystemItem[] Items;
	}
}
