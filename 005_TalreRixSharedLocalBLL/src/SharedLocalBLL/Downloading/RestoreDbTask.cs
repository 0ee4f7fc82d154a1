using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Restores the revision RevisionGuid of the revision file BackupFile on the SQL Server of
	/// ConnectionSettings, as the database it names, with RestoringSettings.
	/// </summary>
	public class RestoreDbTask : BaseTask
	{
		public string BackupFile { get; set; }

		public string PassPhrase { get; set; }

		public Guid RevisionGuid { get; set; }

		public DateTime RevisionDateUtc { get; set; }

		public ConnectionSettings ConnectionSettings { get; set; }

		public RestoringSettings RestoringSettings { get; set; }

		/// <summary>
		/// The database the revision is restored into, fixed when the task is queued.
		/// </summary>
		public string TargetDbName { get; set; }

		public RestoreDbTask()
		{
		}

		public RestoreDbTask(string backupFile, string passPhrase, Guid revisionGuid, DateTime revisionDateUtc, ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
		{
			BackupFile = backupFile;
			PassPhrase = passPhrase;
			RevisionGuid = revisionGuid;
			RevisionDateUtc = revisionDateUtc;
			ConnectionSettings = connectionSettings;
			RestoringSettings = restoringSettings;
		}

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.RestoreBackup; }
		}

		/// <summary>
		/// The target database's name with its date parts given the revision's local date, kept in
		/// the task (TargetDbName).
		/// </summary>
		public string GetConvertedDbName()
		{
			TargetDbName = ConnectionSettings != null ? ConvertName(ConnectionSettings.Database, RevisionDateUtc.ToLocalTime()) : null;
			return TargetDbName;
		}

		/// <summary>
		/// A copy whose database name has the date parts (%YYYY, %MM, %DD, %HH, %mm) of the
		/// restoring time.
		/// </summary>
		public static ConnectionSettings GetConvertedConnectionSettings(ConnectionSettings settings, DateTime restoringTime)
		{
			return new ConnectionSettings { Instance = settings.Instance, Database = ConvertName(settings.Database, restoringTime), OwnAuth = settings.OwnAuth, Login = settings.Login, Password = settings.Password };
		}

		/// <summary>
		/// A copy whose file paths and standby file have the date parts of the restoring time.
		/// </summary>
		public static RestoringSettings GetConvertedRestoringSettings(RestoringSettings settings, DateTime restoringTime)
		{
			var result = new RestoringSettings(settings);
			for (var i = 0; i < result.DataFiles.Length; i++)
			{
				var file = result.DataFiles[i];
				result.DataFiles[i] = new BackupFileInfoForRestore { LogicalName = file.LogicalName, PhysicalName = file.PhysicalName, IsLog = file.IsLog, Size = file.Size, TargetPath = ConvertName(file.TargetPath, restoringTime) };
			}
			result.StandbyFile = ConvertName(result.StandbyFile, restoringTime);
			return result;
		}

		private static string ConvertName(string template, DateTime time)
		{
			if (string.IsNullOrEmpty(template)) return template;
			return template.Replace("%YYYY", time.ToString("yyyy")).Replace("%MM", time.ToString("MM")).Replace("%DD", time.ToString("dd"))
				.Replace("%HH", time.ToString("HH")).Replace("%mm", time.ToString("mm"));
		}
	}
}
