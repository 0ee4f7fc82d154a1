/*
 * Describes one backup download as a task and keeps its progress as text. The two factories set
 * where the backup comes from: the cloud form fixes LocationId at -1 and takes an agent, while the
 * FTP form fixes LocationType at Ftp and takes a location id. WriteState turns byte counts into
 * the state text and GetCurrentPosFromState reads that text back, so the two must keep the same
 * format.
 */
using System.Globalization;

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

		// What to download and where (the restore and download wizards' AddDownloadTask).

		public DAL.UploadStorageType LocationType { get; set; }

		/// <summary>
		/// The FTP location; -1 for the cloud storage.
		/// </summary>
		public int LocationId { get; set; }

		public System.Guid AgentId { get; set; }

		public string SqlServerName { get; set; }

		public string DbName { get; set; }

		public System.Guid RevisionGuid { get; set; }

		public StorageSharedTypes.RevBackupType BackupType { get; set; }

		public System.DateTime DateCreatedUtc { get; set; }

		public string TargetPath { get; set; }

		public CloudBLL.BLL.RevRetrievingMode DownloadMode { get; set; }

		public static DownloadTask CreateSqlCloudTask(DAL.UploadStorageType locationType, System.Guid agentId, string sqlServerName, string dbName, System.Guid revisionGuid,
			StorageSharedTypes.RevBackupType backupType, System.DateTime dateCreatedUtc, string targetPath, CloudBLL.BLL.RevRetrievingMode downloadMode)
		{
			// LocationType comes from the caller, but LocationId is always -1 here, the value the
			// class uses for the cloud storage.
			return new DownloadTask { LocationType = locationType, LocationId = -1, AgentId = agentId, SqlServerName = sqlServerName, DbName = dbName, RevisionGuid = revisionGuid,
				BackupType = backupType, DateCreatedUtc = dateCreatedUtc, TargetPath = targetPath, DownloadMode = downloadMode };
		}

		public static DownloadTask CreateFtpTask(int locationId, string sqlServerName, string dbName, System.Guid revisionGuid,
			StorageSharedTypes.RevBackupType backupType, System.DateTime dateCreatedUtc, string targetPath, CloudBLL.BLL.RevRetrievingMode downloadMode)
		{
			// AgentId is not set by this factory.
			return new DownloadTask { LocationType = DAL.UploadStorageType.Ftp, LocationId = locationId, SqlServerName = sqlServerName, DbName = dbName, RevisionGuid = revisionGuid,
				BackupType = backupType, DateCreatedUtc = dateCreatedUtc, TargetPath = targetPath, DownloadMode = downloadMode };
		}

		/// <summary>
		/// "current/total", in bytes.
		/// </summary>
		public static string WriteState(long current, long total)
		{
			// Invariant culture makes the digits the same on every machine and matches the parse
			// below; 512 of 2048 bytes gives "512/2048".
			return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", current, total);
		}

		/// <summary>
		/// A state that is empty or not written by WriteState reads as no progress.
		/// </summary>
		public static DownloadProgressState GetCurrentPosFromState(string state)
		{
			var result = new DownloadProgressState();
			// Null is read as an empty string. That splits into one part and so fails the two-part
			// test below.
			var parts = (state ?? string.Empty).Split('/');
			long current, total;
			// "512/2048" sets CurrentPos to 512 and Total to 2048; "512", "512/x" or "1/2/3" leave
			// the new result as it was created.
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
