using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The answer of GetRevFileInfo: the backup file's content.
	/// </summary>
	[Serializable]
	public class VerifyAfterDownloadRevInfo
	{
		public RevFileInfo_Restore RevInfo;
	}
}
