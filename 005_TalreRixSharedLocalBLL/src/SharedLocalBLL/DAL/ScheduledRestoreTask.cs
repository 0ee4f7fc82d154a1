using System;
using System.Linq;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A scheduled restore task: at each of its times the agent restores the newest revision of
	/// each chosen database found in the source (a folder of revision files, an FTP location or
	/// the cloud storage) into the target SQL Server, unless it restored that revision before.
	/// The agent keeps it as XML in its scheduled-restore storage.
	/// </summary>
	[Serializable]
	public class ScheduledRestoreTask
	{
		public int Id;

		public bool Enabled = true;

		public RevSourceType SourceType = RevSourceType.Folder;

		/// <summary>
		/// Folder: the agent's folder of revision files; Ftp: the folder of the FTP location.
		/// </summary>
		public string SourceFolder = string.Empty;

		/// <summary>
		/// Ftp: the agent's upload location (UploadLocations) the revisions are read from.
		/// </summary>
		public int FtpLocationId;

		/// <summary>
		/// Folder and Ftp: the names of the backed up databases to restore; none: every database.
		/// </summary>
		public string[] Databases = new string[0];

		public int[] CurrentAgentCloudDatabaseIds = new int[0];

		public int[] AnotherAgentsCloudDatabaseIds = new int[0];

		public string CloudDatabaseNames = string.Empty;

		public string Passphrase = string.Empty;

		public bool NeedDecrypt;

		/// <summary>
		/// Where a revision from FTP or the cloud is downloaded before it is restored.
		/// </summary>
		public string DownloadTargetFolder = string.Empty;

		/// <summary>
		/// The target SQL Server (the agent restores with the login it keeps for it); its Database
		/// is the target database's name, where %DB stands for the backed up database's name.
		/// </summary>
		public ConnectionSettings Target = new ConnectionSettings();

		public RestoringSettings RestoringSettings = new RestoringSettings();

		/// <summary>
		/// After its restore, a revision file downloaded from FTP or the cloud is deleted.
		/// </summary>
		public bool DeleteDownloadedFile;

		#region When it runs (as ScheduleInfo: ScheduleTimeRule)
		public int Frequency;
		public int Measure;
		public long StartTimeTicks;
		public byte DaysOfWeek;
		#endregion

		public int[] GetAllCloudDatabaseIds()
		{
			return (CurrentAgentCloudDatabaseIds ?? new int[0]).Union(AnotherAgentsCloudDatabaseIds ?? new int[0]).ToArray();
		}

		/// <summary>
		/// The target database for a revision of the given database.
		/// </summary>
		public string GetTargetDbName(string sourceDatabase)
		{
			return (Target.Database ?? string.Empty).Replace("%DB", sourceDatabase);
		}

		/// <summary>
		/// The source as the dashboard lists it.
		/// </summary>
		public string GetSourceText()
		{
			string databases = SourceType == RevSourceType.SqlCloud ? CloudDatabaseNames
				: Databases == null || Databases.Length == 0 ? "all databases" : string.Join(", ", Databases);
			string from = SourceType == RevSourceType.SqlCloud ? "the cloud storage" : SourceType == RevSourceType.Ftp ? "FTP " + SourceFolder : SourceFolder;
			return string.Format("{0} from {1}", databases, from);
		}
	}
}
