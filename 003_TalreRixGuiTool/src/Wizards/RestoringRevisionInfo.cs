using System;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedTypes.Storage;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// The revision a restore or download wizard works on: where it is (a backup file, or a
	/// storage location) and what it is. IsInit once a revision is chosen.
	/// </summary>
	public class RestoringRevisionInfo
	{
		public RevSourceType SourceType { get; private set; }

		public Guid RevisionGuid { get; private set; }

		public int IdInFile { get; private set; }

		public string FileName { get; private set; }

		public string SqlServerName { get; private set; }

		public string DbName { get; private set; }

		public RevBackupType BackupType { get; private set; }

		public DateTime DateCreatedUtc { get; private set; }

		public bool NeedDecrypt { get; private set; }

		public Guid AgentId { get; private set; }

		/// <summary>
		/// The storage location of a cloud or FTP revision.
		/// </summary>
		public SmallLocationInfo Source { get; private set; }

		/// <summary>
		/// The revisions of the backup file chosen, for a local revision.
		/// </summary>
		public LocalRevisionSet LocalRevisionSet { get; private set; }

		public bool IsInit
		{
			get { return RevisionGuid != Guid.Empty; }
		}

		public RestoringRevisionInfo()
		{
		}

		/// <summary>
		/// The revision of a queued restore task: the backup file it restores from.
		/// </summary>
		public RestoringRevisionInfo(QueuedTaskInfo info)
		{
			SourceType = RevSourceType.LocalFile;
			RevisionGuid = info.RevisionGuid;
			FileName = info.TargetFileName;
			SqlServerName = info.SqlServerName;
			DbName = info.DatabaseName;
			DateCreatedUtc = info.RevisionDateUtc;
		}

		/// <summary>
		/// A revision of the backup history, in its backup file.
		/// </summary>
		public RestoringRevisionInfo(LocalRevisionInfo revision)
		{
			SourceType = RevSourceType.LocalFile;
			RevisionGuid = revision.Guid;
			FileName = revision.FileName;
			DbName = revision.Database;
			BackupType = revision.RevBackupType;
		}

		/// <summary>
		/// The backup file's revisions, none chosen yet; a file holding one revision has it chosen.
		/// </summary>
		public void LoadFromFile(RevFileInfo file)
		{
			Reset();
			SourceType = RevSourceType.LocalFile;
			FileName = file.FileName;
			LocalRevisionSet = new LocalRevisionSet(file);
			SqlServerName = file.StorageInfo.Instance;
			DbName = file.StorageInfo.Database;
			NeedDecrypt = (file.StorageInfo.ChainNodes & StorageChainNodes.Encryption) != 0;
		}

		public void SelectLocalRevisionFromList(SmallRevInfo revision)
		{
			RevisionGuid = revision.RevisionGuid;
			IdInFile = revision.IdInFile;
			BackupType = revision.BackupType;
			DateCreatedUtc = revision.DateCreatedUtc;
		}

		/// <summary>
		/// No revision is chosen; the file or location stays.
		/// </summary>
		public void Reset()
		{
			RevisionGuid = Guid.Empty;
			IdInFile = 0;
		}

		/// <summary>
		/// Answers whether the revision has a location to be taken from.
		/// </summary>
		public bool LoadFromCloudRevision(Guid agentId, string sqlServerName, string dbName, CloudRevisionInfo revision)
		{
			AgentId = agentId;
			SqlServerName = sqlServerName;
			DbName = dbName;
			LocalRevisionSet = null;
			if (revision == null)
			{
				Reset();
				return false;
			}
			SourceType = revision.LocationType == UploadStorageType.Ftp ? RevSourceType.FtpRev : RevSourceType.SqlCloudRev;
			RevisionGuid = revision.RevisionGuid;
			BackupType = revision.BackupType;
			DateCreatedUtc = revision.DateCreatedUtc;
			NeedDecrypt = revision.IsEncrypted;
			Source = new SmallLocationInfo { LocationId = revision.LocationId, LocationType = revision.LocationType };
			return true;
		}

		/// <summary>
		/// The storage the revision is to be chosen from (the source type page); the revision
		/// chosen before is dropped.
		/// </summary>
		public void SetSource(RevSourceType sourceType, SmallLocationInfo source)
		{
			Reset();
			SourceType = sourceType;
			Source = source;
			LocalRevisionSet = null;
		}

		/// <summary>
		/// Only a differential or log backup taken from a storage may be downloaded alone.
		/// </summary>
		public bool CanChooseDownloadMode(bool isRestoreWizard)
		{
			return SourceType != RevSourceType.LocalFile && BackupType != RevBackupType.Full;
		}
	}
}
