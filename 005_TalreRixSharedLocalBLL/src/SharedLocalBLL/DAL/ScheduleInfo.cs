using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// One backup type of a schedule group: when it runs (ScheduleTimeRule), and the group's
	/// settings that each run hands to the backup work.
	/// </summary>
	[Serializable]
	public class ScheduleInfo
	{
		public int Id;

		public RevBackupType BackupType;

		public bool Enabled;

		/// <summary>
		/// Every Frequency Measure units (FrequencyMeasureUnit) from the start time; 0 runs once
		/// a day at the start time.
		/// </summary>
		public int Frequency;

		public int Measure;

		/// <summary>
		/// Time of day, in ticks, of the agent's local time.
		/// </summary>
		public long StartTimeTicks;

		/// <summary>
		/// The weekdays a full backup runs on (DayOfWeekUtils mask); 0 means every day.
		/// </summary>
		public byte DaysOfWeek;

		public DateTime NextRunUtc;

		public DateTime LastRunUtc;

		#region Destination
		public string BackupRootFolder;
		public bool CreateSubFolder;
		public string Template;
		public bool AllBackupsToSingleFile;
		public bool Deduplicate;
		public int StorageRecreationPeriod;
		public bool NeedAutoDeleteStorageFile;
		public int StoredBackupsetCount;
		public bool Compress;
		public bool Encrypt;
		public string Passphrase;
		#endregion

		public bool PreBackupScriptEnabled;

		public string PreBackupScript;

		/// <summary>
		/// The login the backup runs with; WinAuth: the agent's service account.
		/// </summary>
		public bool WinAuth;
		public string BackupLogin;
		public string BackupPwd;

		/// <summary>
		/// The upload settings of the Upload page, kept and handed on to the upload work.
		/// </summary>
		public string UploadSettingsXml;

		/// <summary>
		/// A copy for another backup type of the same group.
		/// </summary>
		public ScheduleInfo Clone()
		{
			return (ScheduleInfo)MemberwiseClone();
		}
	}
}
