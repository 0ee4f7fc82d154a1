using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A revision a scheduled restore task downloaded and restored (or tried to).
	/// </summary>
	[Serializable]
	public class RestoredRevision
	{
		public int TaskId;
		public Guid Guid;
		public string Filename;
		public string TargetDbName;
		public RevBackupType BackupType;
		public RevStorageType StorageType;
		public DateTime BackupStartedUtc;
		public DateTime? RestoreStartedUtc;
		public long RevisionSize;
		public long SizeToDownload;
		public RestoredRevisionStatus RestoreStatus;
		public RestoredRevisionDownloadStatus DownloadStatus;
	}
}
