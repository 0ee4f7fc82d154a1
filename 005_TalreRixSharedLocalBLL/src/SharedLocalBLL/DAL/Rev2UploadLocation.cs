using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A revision's upload to one location.
	/// </summary>
	[Serializable]
	public class Rev2UploadLocation
	{
		public int LocationId;

		public UploadStorageType LocationType;

		public UploadStatus UploadStatus;
	}
}
