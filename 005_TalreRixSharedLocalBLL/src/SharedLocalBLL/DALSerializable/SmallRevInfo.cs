using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// One revision of a backup file: IdInFile is its place in the file (1 the first written; the restore wizard takes only a positive id).
	/// BackupSize is the SQL Server backup's size before compression and encryption.
	/// </summary>
	[Serializable]
	public class SmallRevInfo
	{
		public Guid RevisionGuid;
		public int IdInFile;
		/// <summary>
		/// Set only for a file that holds a single revision.
		/// </summary>
		public string FileName;
		public DateTime DateCreatedUtc;
		public RevBackupType BackupType;
		public RevStorageType StorageType;
		public long BackupSize;
		/// <summary>
		/// The database files that the SQL Server backup holds (RESTORE FILELISTONLY when it was
		/// made), for a restore of its upload before the download.
		/// </summary>
		public RepositoryBLL.RepoSections.BackupFileInfo[] DataFiles;
	}
}
