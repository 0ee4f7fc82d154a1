using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A backup revision as the agent sends it: one backup run of one database.
	/// </summary>
	[Serializable]
	public class TransRevisionInfo
	{
		public Guid Guid;
		public string Database;
		public string FileName;
		public RevBackupType BackupType;
		public RevStorageType StorageType;
		public DateTime StartCreateUtc;
		public BackupStatus BackupStatus;
		public ValidationStatus ValidationStatus;
		public long BackupSize;
		public long RevisionSize;
		public Rev2UploadLocation[] UploadLocations;
	}
}
