using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A backup revision as the GUI shows it, made from the one the agent sent.
	/// </summary>
	public class LocalRevisionInfo
	{
		public readonly Guid Guid;
		public readonly string Database;
		public readonly string FileName;
		public readonly RevBackupType RevBackupType;
		public readonly RevStorageType RevStorageType;
		public readonly TimeStampInfo StartCreateTS;
		public readonly BackupStatus BackupStatus;
		public readonly ValidationStatus ValidationStatus;
		public readonly long BackupSize;
		public readonly long RevisionSize;
		public readonly Rev2UploadLocation[] UploadLocations;

		public LocalRevisionInfo(TransRevisionInfo info)
		{
			Guid = info.Guid;
			Database = info.Database;
			FileName = info.FileName;
			RevBackupType = info.BackupType;
			RevStorageType = info.StorageType;
			StartCreateTS = new TimeStampInfo(info.StartCreateUtc);
			BackupStatus = info.BackupStatus;
			ValidationStatus = info.ValidationStatus;
			BackupSize = info.BackupSize;
			RevisionSize = info.RevisionSize;
			UploadLocations = info.UploadLocations ?? new Rev2UploadLocation[0];
		}

		/// <summary>
		/// The revision is to be uploaded to at least one location.
		/// </summary>
		public bool HasRev2Loc
		{
			get { return UploadLocations.Length > 0; }
		}
	}
}
