using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The agent's file backup job; Task is null while none is configured. Storage is the
	/// account's current storage region, null while none is known.
	/// </summary>
	[Serializable]
	public class FileBakupSettingsContent
	{
		public FileSetTask Task;
		public CloudStorageInfo Storage;
	}
}
