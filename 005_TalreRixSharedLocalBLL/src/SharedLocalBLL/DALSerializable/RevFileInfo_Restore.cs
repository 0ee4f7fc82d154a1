using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// A backup file's content as the restore wizard reads it.
	/// </summary>
	[Serializable]
	public class RevFileInfo_Restore : RevFileInfo
	{
	}
}
