using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// A backup file's content as the backup wizard shows it, with whether some of its revisions
	/// still wait for their upload.
	/// </summary>
	[Serializable]
	public class RevFileInfo_ViewContent : RevFileInfo
	{
		public bool HasNotUploadedRevisions;
	}
}
