using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
using TalreRix.AgentBLL.Downloading;
using TalreRix.AgentBLL.Scheduling;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Restoring;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.Restoring
{
	/// <summary>
	/// The agent's scheduled-restore worker: every few seconds each task whose time has come looks
	/// for the newest full revision of each of its databases in its source (a folder of revision
	/// files; an FTP location or the cloud storage, from which it is downloaded first) and queues,
	/// in the download/restore queue, the restore of each one it has not queued before into its
	/// target.
	/// </summary>
	public static class ScheduledRestoreWorker
	{
		private static readonly TimeSpan Interval = TimeSpan.FromSeconds(5);

		private static readonly object _RunLock = new object();

		public static Thread CreateThread()
		{
			return new Thread(Run) { IsBackground = true, Name = "Scheduled restore worker" };
		}

		private static void Run()
		{
			while (true)
			{
				try
				{
					foreach (var due in SettingsStorageSR.Inst.Tasks.GetDue(DateTime.UtcNow))
						RunTask(due.Task);
				}
				catch (Exception ex)
				{
					if (ServiceCore.Instance != null)
						ServiceCore.Instance.CoreErrorManager.AddError(ex);
				}
				Thread.Sleep(Interval);
			}
		}

		/// <summary>
		/// The task's first run after afterUtc; DateTime.MinValue (never) for a disabled task.
		/// </summary>
		public static DateTime GetNextRunUtc(ScheduledRestoreTask task, DateTime afterUtc)
		{
			if (!task.Enabled)
				return DateTime.MinValue;
			var schedule = new ScheduleInfo { Frequency = task.Frequency, Measure = task.Measure, StartTimeTicks = task.StartTimeTicks, DaysOfWeek = task.DaysOfWeek };
			var next = ScheduleTimeRule.GetNextRun(schedule, afterUtc.ToLocalTime());
			return next == DateTime.MinValue ? next : next.ToUniversalTime();
		}

		/// <summary>
		/// Queues the restores of the task's new revisions; the task's last run says how many, or
		/// why it failed, and its next run is set.
		/// </summary>
		public static void RunTask(ScheduledRestoreTask task)
		{
			lock (_RunLock)
			{
				var list = SettingsStorageSR.Inst.Tasks;
				var nowUtc = DateTime.UtcNow;
				string message;
				try
				{
					int queued = QueueNewRevisions(task, list);
					message = string.Format("{0} revision(s) queued for restore.", queued);
				}
				catch (Exception ex)
				{
					message = ExceptionProcessing.GetFriendlyMessage(ex).Message;
					if (ServiceCore.Instance != null)
						ServiceCore.Instance.CoreErrorManager.AddError(ex);
				}
				list.SetRun(task.Id, nowUtc, message, GetNextRunUtc(task, nowUtc));
				GuiSessionStates.Raise(EGuiState.ScheduledRestoringTasks);
			}
		}

		private static int QueueNewRevisions(ScheduledRestoreTask task, ScheduledRestoreList list)
		{
			var server = SettingsStorage.Inst.SqlServers.Find(task.Target.Instance);
			if (server == null)
				throw new KnownException(string.Format("SQL Server {0} is not registered in this agent.", task.Target.Instance));
			int queued = 0;
			if (task.SourceType == RevSourceType.Folder)
			{
				foreach (var newest in FindNewestRevisions(task))
					if (!list.WasQueued(task.Id, newest.Value.RevisionGuid))
						queued += Queue(task, list, server, newest.Key, newest.Value, false);
				return queued;
			}
			int locationId = task.SourceType == RevSourceType.Ftp ? task.FtpLocationId : UploadedRevisionBrowser.CloudLocationId;
			var browser = new UploadedRevisionBrowser(SettingsStorage.Inst, locationId);
			var cloudIds = task.GetAllCloudDatabaseIds();
			foreach (var database in browser.GetSqlServers().SelectMany(x => x.Databases))
			{
				bool chosen = task.SourceType == RevSourceType.SqlCloud ? cloudIds.Contains(database.Id)
					: task.Databases == null || task.Databases.Length == 0 || task.Databases.Contains(database.DatabaseName, StringComparer.OrdinalIgnoreCase);
				var newest = chosen ? browser.GetRevisions(database.Id, 1, DateTime.MinValue, DateTime.MaxValue, BackupTypeFilter.Full).FirstOrDefault() : null;
				if (newest == null || list.WasQueued(task.Id, newest.RevisionGuid))
					continue;
				queued += Queue(task, list, server, database.DatabaseName, Download(task, locationId, database, newest), task.DeleteDownloadedFile);
			}
			return queued;
		}

		private static int Queue(ScheduledRestoreTask task, ScheduledRestoreList list, SqlServerInfo server, string database, SmallRevInfo revision, bool deleteFile)
		{
			var tasks = new List<BaseTask> { CreateRestoreTask(task, server, database, revision) };
			if (deleteFile)
				tasks.Add(new DeleteFileTask(revision.FileName, false));
			ServiceCore.Instance.TaskQueue.AddTasks(new XmlTaskWorker(null).ToXml(tasks, false));
			list.AddQueued(task.Id, revision.RevisionGuid);
			return 1;
		}

		/// <summary>
		/// Downloads the revision's copy from the FTP location or the cloud storage into the task's
		/// download folder; answers the revision as the downloaded file holds it.
		/// </summary>
		private static SmallRevInfo Download(ScheduledRestoreTask task, int locationId, CloudDatabaseInfo database, CloudRevisionInfo revision)
		{
			string folder = string.IsNullOrEmpty(task.DownloadTargetFolder) ? DirLocator.GetScheduledRestoreRootFolder() : task.DownloadTargetFolder;
			folder = folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			DownloadTask download;
			BaseDownloader downloader;
			if (locationId == UploadedRevisionBrowser.CloudLocationId)
			{
				download = DownloadTask.CreateSqlCloudTask(UploadStorageType.SqlCloud, database.AgentId, database.SqlServerName, database.DatabaseName, revision.RevisionGuid,
					revision.BackupType, revision.DateCreatedUtc, folder, CloudBLL.BLL.RevRetrievingMode.OnlyCurrent);
				downloader = AgentTaskManagerEnv.CreateCloudDownloader();
			}
			else
			{
				download = DownloadTask.CreateFtpTask(locationId, database.SqlServerName, database.DatabaseName, revision.RevisionGuid,
					revision.BackupType, revision.DateCreatedUtc, folder, CloudBLL.BLL.RevRetrievingMode.OnlyCurrent);
				downloader = new FtpDownloader(SettingsStorage.Inst);
			}
			var result = downloader.Download(download, null, () => UniversalTaskStatus.Current);
			if (result.Status != UniversalTaskStatus.Completed)
				throw new KnownException(result.Message);
			var downloaded = StorageFile.ReadInfo(download.TargetPath).Revisions.FirstOrDefault(x => x.RevisionGuid == revision.RevisionGuid);
			if (downloaded == null)
				throw new KnownException(string.Format("The downloaded file {0} holds no revision {1}.", download.TargetPath, revision.RevisionGuid));
			downloaded.FileName = download.TargetPath;
			return downloaded;
		}

		/// <summary>
		/// Of each chosen database (all where the task names none), its newest full revision in the
		/// source, with the database's name.
		/// </summary>
		private static Dictionary<string, SmallRevInfo> FindNewestRevisions(ScheduledRestoreTask task)
		{
			var newest = new Dictionary<string, SmallRevInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (var file in GetSourceFiles(task))
			{
				RevFileInfo_Restore info;
				try
				{
					info = StorageFile.ReadInfo(file);
				}
				catch (Exception)
				{
					continue; // not a revision file
				}
				string database = info.StorageInfo.Database;
				if (task.Databases != null && task.Databases.Length > 0 && !task.Databases.Contains(database, StringComparer.OrdinalIgnoreCase))
					continue;
				foreach (var revision in info.Revisions.Where(r => r.BackupType == RevBackupType.Full))
				{
					SmallRevInfo known;
					if (!newest.TryGetValue(database, out known) || known.DateCreatedUtc < revision.DateCreatedUtc)
					{
						revision.FileName = file;
						newest[database] = revision;
					}
				}
			}
			return newest;
		}

		private static IEnumerable<string> GetSourceFiles(ScheduledRestoreTask task)
		{
			if (!Directory.Exists(task.SourceFolder))
				throw new KnownException(string.Format("The folder {0} was not found.", task.SourceFolder));
			return Directory.GetFiles(task.SourceFolder, "*." + StorageFile.Extension);
		}

		/// <summary>
		/// The restore of the revision into the task's target database, its files named after it
		/// (the backup's files as the target SQL Server lists them; where they can't be read, the
		/// restore itself fails with the reason in its log).
		/// </summary>
		private static RestoreDbTask CreateRestoreTask(ScheduledRestoreTask task, SqlServerInfo server, string database, SmallRevInfo revision)
		{
			var target = server.GetConnectionSettings(false);
			target.Database = task.GetTargetDbName(database);
			var settings = new RestoringSettings(task.RestoringSettings ?? new RestoringSettings()) { OriginalDatabaseName = database };
			var files = new RestoreStarter().GetDataFilesForRevision(new ConfigurationRestore
			{
				StorageFile = revision.FileName, RevisionId = revision.IdInFile, Instance = target.Instance,
				Login = target.Login, Password = target.Password, PassPhrase = task.Passphrase
			});
			if (string.IsNullOrEmpty(files.Error))
			{
				settings.DataFiles = BackupFileInfoForRestore.ConvertOrCopyArray(files.Value, string.Empty, string.Empty);
				settings.UpdateFilenames(true, RestoreDbTask.GetConvertedConnectionSettings(target, revision.DateCreatedUtc.ToLocalTime()).Database);
			}
			var restore = new RestoreDbTask(revision.FileName, task.Passphrase, revision.RevisionGuid, revision.DateCreatedUtc, target, settings);
			restore.GetConvertedDbName();
			return restore;
		}
	}
}
