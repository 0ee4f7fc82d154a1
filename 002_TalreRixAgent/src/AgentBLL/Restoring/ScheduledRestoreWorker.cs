using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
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
	/// for the newest full revision of each of its databases in its source and queues, in the
	/// download/restore queue, the restore of each one it has not queued before into its target.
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
			foreach (var newest in FindNewestRevisions(task))
			{
				var revision = newest.Value;
				if (list.WasQueued(task.Id, revision.RevisionGuid))
					continue;
				var restore = CreateRestoreTask(task, server, newest.Key, revision);
				var tasks = new List<BaseTask> { restore };
				ServiceCore.Instance.TaskQueue.AddTasks(new XmlTaskWorker(null).ToXml(tasks, false));
				list.AddQueued(task.Id, revision.RevisionGuid);
				queued++;
			}
			return queued;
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
			switch (task.SourceType)
			{
				case RevSourceType.Folder:
					if (!Directory.Exists(task.SourceFolder))
						throw new KnownException(string.Format("The folder {0} was not found.", task.SourceFolder));
					return Directory.GetFiles(task.SourceFolder, "*." + StorageFile.Extension);
				default:
					throw new KnownException(string.Format("Scheduled restores from the {0} source are not run by this agent.", task.SourceType));
			}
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
