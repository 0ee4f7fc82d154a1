using System;
using System.Collections.Generic;
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.BackupDB;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.Scheduler
{
	/// <summary>
	/// What the Schedule Backup wizard edits: a new schedule group of a SQL Server, or the one
	/// the agent keeps under ScheduleGroupId. Finish saves it to the server's agent.
	/// </summary>
	internal class ScheduleWizardData
	{
		public readonly SqlServerItem SqlServerActor;
		public readonly IServiceManager_10 QueryExecutor;

		/// <summary>
		/// 0 for a new schedule; the saved group's id after Save.
		/// </summary>
		public int ScheduleGroupId { get; private set; }

		/// <summary>
		/// By BackupType: full, differential, transaction log.
		/// </summary>
		public readonly Schedule[] Schedules = new Schedule[3];

		/// <summary>
		/// The server's databases, filled by the Databases page.
		/// </summary>
		public string[] AllDatabases = new string[0];
		public readonly List<string> CheckedDatabases = new List<string>();

		#region Destination
		public string BackupRootFolder = string.Empty;
		public bool CreateSubFolder;
		public string Template = StorageFileNameGenerator.StandardTemplateWithType;
		public bool AllBackupsToSingleFile;
		public bool Deduplicate;
		public TypeCreateNewStorageFile StorageRecreationPeriod;
		public bool NeedAutoDeleteStorageFile;
		public int StoredBackupsetCount = 2;
		public bool Compress = true;
		public bool Encrypt;
		public string Passphrase = string.Empty;
		public string PassphraseConfirm = string.Empty;
		#endregion

		public bool PreBackupScriptEnabled;
		public string PreBackupScript = string.Empty;

		/// <summary>
		/// The agent's upload locations; the Upload page fills them.
		/// </summary>
		public UploadLocationInfo[] UploadLocations = new UploadLocationInfo[0];
		public readonly List<int> UploadLocationIds = new List<int>();

		public bool Enabled = true;

		public bool WinAuth;
		public string BackupLogin = string.Empty;
		public string BackupPwd = string.Empty;

		/// <summary>
		/// The agent's e-mail notifications, shown on the last page; null while none are set.
		/// </summary>
		public TransNotificationSettings Notifications;
		public bool ModifyNotificationSettings;
		public bool RunFullBackupNow;

		/// <param name="initialDatabase">Checked in a new schedule; may be null.</param>
		public ScheduleWizardData(SqlServerItem sqlServer, int scheduleGroupId, string initialDatabase)
		{
			SqlServerActor = sqlServer;
			QueryExecutor = sqlServer.Agent.QueryExecutor;
			ScheduleGroupId = scheduleGroupId;
			var start = TimeSpan.FromHours(22);
			for (int i = 0; i < Schedules.Length; i++)
				Schedules[i] = new Schedule { StartTime = start, Measure = FrequencyMeasure.Hours, DaysFrequency = 127 };
			if (!string.IsNullOrEmpty(initialDatabase))
				CheckedDatabases.Add(initialDatabase);
			var login = sqlServer.SqlServerInfo;
			WinAuth = login.WinAuth;
			BackupLogin = login.Login ?? string.Empty;
			BackupPwd = login.Password ?? string.Empty;
		}

		public bool IsMasterChecked()
		{
			return CheckedDatabases.Any(x => string.Equals(x, "master", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Reads the agent's notification settings and, for an existing schedule, the schedule.
		/// </summary>
		public void Load()
		{
			var notifications = QueryExecutor.GetNotificationSettings();
			ThrowOnError(notifications);
			Notifications = notifications.Value;
			if (ScheduleGroupId == 0)
				return;
			var result = QueryExecutor.GetScheduleById(ScheduleGroupId, true);
			ThrowOnError(result);
			var group = result.Value;
			Enabled = group.Enabled;
			CheckedDatabases.Clear();
			CheckedDatabases.AddRange(group.Databases.Select(x => x.DatabaseName));
			var full = group.Schedules.First(x => x.BackupType == RevBackupType.Full);
			foreach (var info in group.Schedules)
			{
				var schedule = Schedules[TypeIndex(info.BackupType)];
				schedule.Enabled = info.BackupType == RevBackupType.Full ? info.Frequency > 0 : info.Enabled;
				schedule.Frequency = info.Frequency > 0 ? info.Frequency : (int?)null;
				schedule.Measure = (FrequencyMeasure)info.Measure;
				schedule.StartTime = new TimeSpan(info.StartTimeTicks);
				schedule.DaysFrequency = info.DaysOfWeek;
				schedule.LastRunUtc = info.LastRunUtc;
			}
			BackupRootFolder = full.BackupRootFolder;
			CreateSubFolder = full.CreateSubFolder;
			Template = full.Template;
			AllBackupsToSingleFile = full.AllBackupsToSingleFile;
			Deduplicate = full.Deduplicate;
			StorageRecreationPeriod = (TypeCreateNewStorageFile)full.StorageRecreationPeriod;
			NeedAutoDeleteStorageFile = full.NeedAutoDeleteStorageFile;
			StoredBackupsetCount = full.StoredBackupsetCount;
			Compress = full.Compress;
			Encrypt = full.Encrypt;
			Passphrase = PassphraseConfirm = full.Passphrase;
			PreBackupScriptEnabled = full.PreBackupScriptEnabled;
			PreBackupScript = full.PreBackupScript;
			UploadLocationIds.Clear();
			UploadLocationIds.AddRange(full.UploadLocationIds);
			WinAuth = full.WinAuth;
			BackupLogin = full.BackupLogin;
			BackupPwd = full.BackupPwd;
		}

		/// <summary>
		/// The group the pages describe: always a full backup schedule, a differential and a log
		/// one where they are on; all share the full's start time, weekdays and settings.
		/// </summary>
		public ScheduleGroup CreateGroup()
		{
			var full = Schedules[(int)BackupType.Full];
			var template = new ScheduleInfo
			{
				Enabled = true,
				StartTimeTicks = full.StartTime.Value.Ticks,
				DaysOfWeek = full.DaysFrequency,
				BackupRootFolder = BackupRootFolder,
				CreateSubFolder = CreateSubFolder,
				Template = Template,
				AllBackupsToSingleFile = AllBackupsToSingleFile,
				Deduplicate = Deduplicate,
				StorageRecreationPeriod = (int)StorageRecreationPeriod,
				NeedAutoDeleteStorageFile = NeedAutoDeleteStorageFile,
				StoredBackupsetCount = StoredBackupsetCount,
				Compress = Compress,
				Encrypt = Encrypt,
				Passphrase = Encrypt ? Passphrase : string.Empty,
				PreBackupScriptEnabled = PreBackupScriptEnabled,
				PreBackupScript = PreBackupScript,
				UploadLocationIds = UploadLocationIds.ToArray(),
				WinAuth = WinAuth,
				BackupLogin = BackupLogin,
				BackupPwd = BackupPwd
			};
			var schedules = new List<ScheduleInfo>();
			foreach (RevBackupType type in new[] { RevBackupType.Full, RevBackupType.Differential, RevBackupType.TransactionLog })
			{
				var schedule = Schedules[TypeIndex(type)];
				if (type != RevBackupType.Full && !schedule.Enabled)
					continue;
				var info = template.Clone();
				info.BackupType = type;
				info.Frequency = schedule.Enabled ? schedule.Frequency ?? 0 : 0;
				info.Measure = (int)schedule.Measure;
				info.LastRunUtc = schedule.LastRunUtc;
				schedules.Add(info);
			}
			return new ScheduleGroup
			{
				Id = ScheduleGroupId,
				SqlServerName = SqlServerActor.SqlServerInfo.Name,
				Enabled = Enabled,
				Databases = CheckedDatabases.Select(x => new DatabaseToScheduleInfo { DatabaseName = x }).ToArray(),
				Schedules = schedules.ToArray()
			};
		}

		/// <summary>
		/// The agent keeps the group; its error is thrown.
		/// </summary>
		public void Save()
		{
			var result = QueryExecutor.SaveSchedule(CreateGroup());
			ThrowOnError(result);
			ScheduleGroupId = result.Value;
		}

		private static int TypeIndex(RevBackupType type)
		{
			return type == RevBackupType.Full ? (int)BackupType.Full : type == RevBackupType.Differential ? (int)BackupType.Diff : (int)BackupType.TranLog;
		}

		private static void ThrowOnError(ServiceQueryResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
				throw new ApplicationException(result.Error);
		}
	}
}
