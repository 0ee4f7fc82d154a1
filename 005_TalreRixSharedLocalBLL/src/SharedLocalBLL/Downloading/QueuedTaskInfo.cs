using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// A queued task as the download and restore lists show it.
	/// </summary>
	[Serializable]
	public class QueuedTaskInfo
	{
		public int TaskId { get; set; }

		public int RootTaskId { get; set; }

		public UniversalTaskType Type { get; set; }

		public UniversalTaskStatus Status { get; set; }

		// Restore: what the Restore Manager and its log window show of a task.

		public string SqlServerName { get; set; }

		public string DatabaseName { get; set; }

		public string TargetFileName { get; set; }

		public Guid RevisionGuid { get; set; }

		public DateTime RevisionDateUtc { get; set; }

		public string ResultLogMessage { get; set; }

		public DateTime DateStartedUtc { get; set; }

		public DateTime DateFinishedUtc { get; set; }

		// Download: where a download comes from, how far it has come, and the task of its
		// set that runs now (a post action)

		public int LocationId { get; set; }

		public DAL.UploadStorageType LocationType { get; set; }

		public DownloadProgressState Progress { get; set; }

		public QueuedTaskInfo ActiveItem { get; set; }

		public Guid RevisionId
		{
			get { return RevisionGuid; }
		}

		/// <summary>
		/// The task of the set that runs now, other than this one, or the set's message once it has
		/// run; null when there is none.
		/// </summary>
		public QueuedTaskInfo GetActiveItem()
		{
			return ActiveItem;
		}

		public static QueuedTaskInfo CreateForTask(BaseTask task)
		{
			var info = new QueuedTaskInfo
			{
				TaskId = task.Id,
				RootTaskId = task.RootTaskId,
				Type = task.Type,
				Status = task.Status,
				ResultLogMessage = task.ResultLogMessage,
				DateStartedUtc = task.DateStartedUtc,
				DateFinishedUtc = task.DateFinishedUtc
			};
			var restore = task as RestoreDbTask;
			if (restore != null)
			{
				info.SqlServerName = restore.ConnectionSettings != null ? restore.ConnectionSettings.Instance : null;
				info.DatabaseName = restore.TargetDbName;
				info.TargetFileName = restore.BackupFile;
				info.RevisionGuid = restore.RevisionGuid;
				info.RevisionDateUtc = restore.RevisionDateUtc;
			}
			var download = task as DownloadTask;
			if (download != null)
			{
				info.SqlServerName = download.SqlServerName;
				info.DatabaseName = download.DbName;
				info.TargetFileName = download.TargetPath;
				info.RevisionGuid = download.RevisionGuid;
				info.RevisionDateUtc = download.DateCreatedUtc;
				info.LocationId = download.LocationId;
				info.LocationType = download.LocationType;
				info.Progress = DownloadTask.GetCurrentPosFromState(download.CurrentState);
			}
			return info;
		}
	}
}
