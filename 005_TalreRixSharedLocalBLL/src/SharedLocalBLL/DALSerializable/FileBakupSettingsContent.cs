using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The agent's file backup job; Task is null while none is configured.
	/// </summary>
	[Serializable]
	public class FileBakupSettingsContent
	{
		public object Task;
	}
}
