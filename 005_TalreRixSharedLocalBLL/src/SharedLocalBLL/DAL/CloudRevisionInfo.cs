using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A revision uploaded to a storage location, as the revision browsers list it.
	/// </summary>
	[Serializable]
	public class CloudRevisionInfo
	{
		public Guid RevisionGuid;
		public RevBackupType BackupType;
		public DateTime DateCreatedUtc;
		public bool IsEncrypted;
		public int LocationId;
		public UploadStorageType LocationType;
	}
}
