using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A folder or file: of the agent's machine, or of the cloud's file storage, where it has
	/// the storage's Id and TreeId.
	/// </summary>
	[Serializable]
	public class TransFileSystemItem
	{
		public string Name;
		public TransFileSystemItemType Type;
		public bool Hidden;
		public int Id;
		public string TreeId;
	}
}
