using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.Services.Notifications.Email;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.BackupDB;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.Scheduling
{
	/// <summary>
	/// Runs each enabled schedule of the main storage at its times with the backup work
	/// (BackupWorker), one database after another, its SQL script first where it has one; a
	/// run's failures go out as error notifications, and the summary report at its time, in the
	/// agent's notification settings.
	/// </summary>
	public class BackupScheduler
	{
		public const string ScriptErrorArea = "Script";

		/// <summary>
		/// How often the storage is looked at for schedules that are due.
		/// </summary>
		public static TimeSpan CheckInterval = TimeSpan.FromSeconds(10);

		private static readonly object _SaveLock = new object();

		private readonly SettingsStorage _Storage;
		private DateTime _LastCheckUtc = DateTime.UtcNow;

		public BackupScheduler(SettingsStorage storage)
		{
			_Storage = storage;
		}

		public Thread CreateThread(IErrorManager errorManager)
		{
			return ThreadWorker.CreateBackgroundThread(() =>
			{
				while (true)
				{
					try
					{
						RunDue(DateTime.UtcNow);
					}
					catch (Exception ex)
					{
						errorManager.AddError(ex);
					}
					Thread.Sleep(CheckInterval);
				}
			});
		}

		/// <summary>
		/// Of the backups of a group due at once, the first in full, differential, log order
		/// runs; the others due with it move on to their next times unrun.
		/// </summary>
		public void RunDue(DateTime nowUtc)
		{
			foreach (var group in _Storage.Schedules.GetAll().Where(x => x.Enabled))
			{
				var due = group.Schedules.Where(x => x.Enabled && x.NextRunUtc != DateTime.MinValue && x.NextRunUtc <= nowUtc)
					.OrderBy(x => x.BackupType).ToList();
				if (due.Count == 0)
					continue;
				Run(group, due[0], group.Databases, due[0].PreBackupScriptEnabled, false);
				MoveOn(group.Id, due.Select(x => x.BackupType), nowUtc);
			}
			SendSummaryIfDue(nowUtc);
			_LastCheckUtc = nowUtc;
		}

		/// <summary>
		/// Backs up the databases with the schedule's settings; a database that fails does not
		/// stop the others (each failure is recorded in the errors). Answers the failures.
		/// </summary>
		public List<string> Run(ScheduleGroup group, ScheduleInfo schedule, DatabaseToScheduleInfo[] databases, bool execScript, bool startNewBackupset)
		{
			var server = _Storage.SqlServers.Find(group.SqlServerName);
			if (server == null)
				throw new KnownException(string.Format("SQL Server {0} is not registered in this agent.", group.SqlServerName));
			var login = new SqlServerInfo { Name = server.Name, WinAuth = schedule.WinAuth, Login = schedule.BackupLogin, Password = schedule.BackupPwd };
			var failures = new List<string>();
			bool scriptFailed = false;
			if (execScript && !string.IsNullOrEmpty(schedule.PreBackupScript))
			{
				try
				{
					using (var adapter = new SqlAdapter(login))
					{
						adapter.Open();
						adapter.ExecuteScript(schedule.PreBackupScript);
					}
				}
				catch (Exception ex)
				{
					_Storage.Errors.Add(server.Id, string.Empty, EventsType.Warning, ScriptErrorArea, ex.Message);
					GuiSessionStates.Raise(EGuiState.Errors);
					failures.Add("The SQL script: " + ex.Message);
					scriptFailed = true;
				}
			}
			var startLocal = DateTime.Now;
			foreach (var database in databases)
			{
				RunBackupSettings settings = null;
				try
				{
					settings = CreateBackupSettings(group, schedule, database.DatabaseName, startNewBackupset ? startLocal : GetBackupsetStart(schedule, startLocal));
					new BackupWorker(_Storage).Run(settings, login);
					if (schedule.NeedAutoDeleteStorageFile && schedule.BackupType == RevBackupType.Full)
						DeleteOldBackupsets(server.Id, database.DatabaseName, Path.GetDirectoryName(settings.FileName), Math.Max(1, schedule.StoredBackupsetCount));
				}
				catch (Exception ex)
				{
					if (settings == null)
					{
						_Storage.Errors.Add(server.Id, database.DatabaseName, EventsType.Error, BackupWorker.ErrorArea, ex.Message);
						GuiSessionStates.Raise(EGuiState.Errors);
					}
					failures.Add(database.DatabaseName + ": " + ex.Message);
				}
			}
			if (failures.Count > 0)
				SendErrorNotification(group, schedule, failures, failures.Count == 1 && scriptFailed);
			return failures;
		}

		/// <summary>
		/// The backup of one database: its file in the schedule's folder (a folder of its own
		/// where asked) named by the template, with the backupset's start for the date and time
		/// where all backups of a set go to one file; its revision queued for the schedule's
		/// upload locations.
		/// </summary>
		public static RunBackupSettings CreateBackupSettings(ScheduleGroup group, ScheduleInfo schedule, string database, DateTime backupsetStartLocal)
		{
			string folder = AgentPath.Normalize(schedule.BackupRootFolder);
			if (schedule.CreateSubFolder)
				folder = Path.Combine(folder, database);
			Directory.CreateDirectory(folder);
			string template = string.IsNullOrEmpty(schedule.Template) ? StorageFileNameGenerator.StandardTemplateWithType : schedule.Template;
			if (schedule.AllBackupsToSingleFile)
				template = template.Replace("%DATE%", backupsetStartLocal.ToString("yyyy-MM-dd")).Replace("%TIME%", backupsetStartLocal.ToString("HHmmss"));
			if (string.IsNullOrEmpty(Path.GetExtension(template)))
				template += "." + StorageFile.Extension;
			return new RunBackupSettings
			{
				SqlServerName = group.SqlServerName,
				DatabaseName = database,
				FileName = Path.Combine(folder, template),
				BackupType = schedule.BackupType,
				Compress = schedule.Compress,
				Encrypt = schedule.Encrypt,
				Passphrase = schedule.Passphrase,
				UploadLocationIds = schedule.UploadLocationIds
			};
		}

		/// <summary>
		/// Where one file holds a backupset, the set starts anew each day, week, two weeks (from
		/// the Monday of an even week since 2000) or month, as the schedule says (each day where
		/// it says none).
		/// </summary>
		public static DateTime GetBackupsetStart(ScheduleInfo schedule, DateTime nowLocal)
		{
			var day = nowLocal.Date;
			var monday = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
			switch ((TypeCreateNewStorageFile)schedule.StorageRecreationPeriod)
			{
				case TypeCreateNewStorageFile.Week:
					return monday;
				case TypeCreateNewStorageFile.Biweek:
					return (monday - new DateTime(2000, 1, 3)).Days / 7 % 2 == 0 ? monday : monday.AddDays(-7);
				case TypeCreateNewStorageFile.Month:
					return new DateTime(day.Year, day.Month, 1);
				default:
					return day;
			}
		}

		/// <summary>
		/// Keeps the database's last backupsets in the folder: the files there that hold only
		/// revisions made before the oldest full backup kept are deleted (their history stays).
		/// </summary>
		private void DeleteOldBackupsets(int sqlServerId, string database, string folder, int keep)
		{
			var revisions = _Storage.RevRegistrator.GetHistory(sqlServerId, database, new HistoryRange(DateTime.MinValue, DateTime.UtcNow));
			var fulls = revisions.Where(x => x.BackupType == RevBackupType.Full && x.BackupStatus == BackupStatus.Success).ToList();
			if (fulls.Count <= keep)
				return;
			var oldestKept = fulls[keep - 1].StartCreateUtc;
			var keptFiles = new HashSet<string>(revisions.Where(x => x.StartCreateUtc >= oldestKept).Select(x => x.FileName));
			foreach (var file in revisions.Select(x => x.FileName).Distinct())
				if (!keptFiles.Contains(file) && Path.GetDirectoryName(file) == folder)
					IoWorker.DeleteFile(file);
		}

		/// <summary>
		/// The run's schedules of the stored group (which may have been edited or deleted since)
		/// get their last run and their next, after the run's end (a long run skips the times
		/// it took).
		/// </summary>
		private void MoveOn(int groupId, IEnumerable<RevBackupType> ran, DateTime startedUtc)
		{
			lock (_SaveLock)
			{
				var group = _Storage.Schedules.GetAll().FirstOrDefault(x => x.Id == groupId);
				var server = group == null ? null : _Storage.SqlServers.Find(group.SqlServerName);
				if (server == null)
					return;
				var nowLocal = (DateTime.UtcNow > startedUtc ? DateTime.UtcNow : startedUtc).ToLocalTime();
				foreach (var schedule in group.Schedules.Where(x => ran.Contains(x.BackupType)))
				{
					schedule.LastRunUtc = startedUtc;
					var next = ScheduleTimeRule.GetNextRun(schedule, nowLocal);
					schedule.NextRunUtc = next == DateTime.MinValue ? next : next.ToUniversalTime();
				}
				_Storage.Schedules.Save(server.Id, group);
			}
			GuiSessionStates.Raise(EGuiState.ScheduledTasks);
		}

		private TransNotificationSettings GetNotificationSettings()
		{
			string xml = _Storage.Configuration.NotificationSettings.GetValue();
			var settings = string.IsNullOrEmpty(xml) ? null : XmlText.FromXml<TransNotificationSettings>(xml);
			return settings != null && settings.Status == (int)TransNotificationSettings.StatusValue.Active ? settings : null;
		}

		/// <summary>
		/// A failed script alone is a warning, told only where the settings include warnings.
		/// </summary>
		private void SendErrorNotification(ScheduleGroup group, ScheduleInfo schedule, List<string> failures, bool onlyWarning)
		{
			var settings = GetNotificationSettings();
			if (settings == null || !settings.SendErrorReports || (onlyWarning && !settings.ErrorReportsIncludeWarnings))
				return;
			var body = new StringBuilder().AppendFormat("The scheduled {0} backup of {1} on {2} failed:", schedule.BackupType, DescribeDatabases(group), group.SqlServerName).AppendLine();
			failures.ForEach(x => body.AppendLine(x));
			Send(settings, settings.GetErrorReportRecipientList(), "SQL Cloud Backup: a scheduled backup failed", body.ToString());
		}

		/// <summary>
		/// The summary report, when its weekday and time came since the last check: each
		/// schedule's databases, last and next runs.
		/// </summary>
		private void SendSummaryIfDue(DateTime nowUtc)
		{
			var settings = GetNotificationSettings();
			if (settings == null || !settings.SendSummaryReports || string.IsNullOrEmpty(settings.SummaryReportsScheduleXml))
				return;
			var time = ScheduleTime.LoadFromXml(settings.SummaryReportsScheduleXml);
			var next = ScheduleTimeRule.GetNextRun(new ScheduleInfo { StartTimeTicks = time.Time.Ticks, DaysOfWeek = time.DaysOfWeek }, _LastCheckUtc.ToLocalTime());
			if (next == DateTime.MinValue || next.ToUniversalTime() > nowUtc)
				return;
			var body = new StringBuilder("The backup schedules of the SQL Cloud Backup agent on ").Append(Environment.MachineName).AppendLine(":");
			foreach (var group in _Storage.Schedules.GetAll())
			{
				var last = group.Schedules.Max(x => x.LastRunUtc);
				var nextRun = group.GetNextRunUtc();
				body.AppendFormat("{0} on {1}: {2}; last run {3}, next run {4}", DescribeDatabases(group), group.SqlServerName, group.Enabled ? "enabled" : "disabled",
					last == DateTime.MinValue ? "never" : last.ToLocalTime().ToString("g"), nextRun == DateTime.MinValue ? "none" : nextRun.ToLocalTime().ToString("g")).AppendLine();
			}
			Send(settings, settings.GetSummaryReportRecipientList(), "SQL Cloud Backup: summary report", body.ToString());
		}

		private static string DescribeDatabases(ScheduleGroup group)
		{
			return string.Join(", ", group.Databases.Select(x => x.DatabaseName));
		}

		private static void Send(TransNotificationSettings settings, List<string> recipients, string subject, string body)
		{
			if (recipients.Count > 0)
				new SmtpClient(settings.EmailSettings).Send(recipients, subject, body);
		}
	}
}
