using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Where an upload location keeps the revisions.
	/// </summary>
	[Serializable]
	public enum UploadStorageType
	{
		Unknown = 0,
		Ftp = 1,
		SqlCloud = 2
	}
}
