using System;
using System.Globalization;
using RevRetrievingMode = CloudBLL.BLL.RevRetrievingMode;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Downloads a backup; its state is the download's progress.
	/// </summary>
	public class DownloadTask : BaseTask
	{
		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.DownloadBackup; }
		}

		public UploadStorageType StorageType { get; set; }

		/// <summary>
		/// The FTP location the revision was uploaded to (none for the cloud storage).
		/// </summary>
		public int LocationId { get; set; }

		/// <summary>
		/// The agent that uploaded the revision to the cloud storage.
		/// </summary>
		public Guid AgentId { get; set; }

		public string SqlServerName { get; set; }

		public string DatabaseName { get; set; }

		public Guid RevisionGuid { get; set; }

		public RevBackupType BackupType { get; set; }

		public DateTime RevisionDateUtc { get; set; }

		/// <summary>
		/// The file the backup is saved as; a folder (ending with a separator) keeps the
		/// storage's name of the file.
		/// </summary>
		public string TargetPath { get; set; }

		public RevRetrievingMode DownloadMode { get; set; }

		public static DownloadTask CreateSqlCloudTask(UploadStorageType storageType, Guid agentId, string sqlServerName, string dbName, Guid revisionGuid,
			RevBackupType backupType, DateTime dateCreatedUtc, string targetPath, RevRetrievingMode downloadMode)
		{
			var task = Create(sqlServerName, dbName, revisionGuid, backupType, dateCreatedUtc, targetPath, downloadMode);
			task.StorageType = storageType;
			task.AgentId = agentId;
			return task;
		}

		public static DownloadTask CreateFtpTask(int locationId, string sqlServerName, string dbName, Guid revisionGuid,
			RevBackupType backupType, DateTime dateCreatedUtc, string targetPath, RevRetrievingMode downloadMode)
		{
			var task = Create(sqlServerName, dbName, revisionGuid, backupType, dateCreatedUtc, targetPath, downloadMode);
			task.StorageType = UploadStorageType.Ftp;
			task.LocationId = locationId;
			return task;
		}

		private static DownloadTask Create(string sqlServerName, string dbName, Guid revisionGuid, RevBackupType backupType,
			DateTime dateCreatedUtc, string targetPath, RevRetrievingMode downloadMode)
		{
			return new DownloadTask
			{
				SqlServerName = sqlServerName,
				DatabaseName = dbName,
				RevisionGuid = revisionGuid,
				BackupType = backupType,
				RevisionDateUtc = dateCreatedUtc,
				TargetPath = targetPath,
				DownloadMode = downloadMode
			};
		}

		/// <summary>
		/// "current/total", in bytes.
		/// </summary>
		public static string WriteState(long current, long total)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", current, total);
		}

		/// <summary>
		/// A state that is empty or not written by WriteState reads as no progress.
		/// </summary>
		public static DownloadProgressState GetCurrentPosFromState(string state)
		{
			var result = new DownloadProgressState();
			var parts = (state ?? string.Empty).Split('/');
			long current, total;
			if (parts.Length == 2
				&& long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out current)
				&& long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out total))
			{
				result.CurrentPos = current;
				result.Total = total;
			}
			return result;
		}
	}
}
