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

		// Download: the copy on the location

		public string FileName;
		public long Size;

		/// <summary>
		/// Base64 of the passphrase's hash (of an empty passphrase where not encrypted).
		/// </summary>
		[NonSerialized]
		public string PassphraseHash;
	}
}
