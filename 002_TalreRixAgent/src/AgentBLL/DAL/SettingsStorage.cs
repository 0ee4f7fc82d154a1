using System;
using System.IO;
using TalreRix.AgentBLL.DalServiceObjects;
using TalreRix.RepositoryBLL;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The agent's main storage: its configuration items, its revisions, errors and restored
	/// revisions, the SQL Servers registered with it and their backup schedules. A new storage gets a new agent id.
	/// </summary>
	public class SettingsStorage : SqliteStorage
	{
		public const int CurrentVersion = 70;

		private static readonly object _Lock = new object();
		private static SettingsStorage _Inst;

		public readonly ConfigurationItems Configuration;

		public readonly RevRegistrator RevRegistrator;

		public readonly SqlServerList SqlServers;

		public readonly ErrorList Errors;

		public readonly RestoreHistory Restores;

		public readonly UploadLocationList UploadLocations;

		public readonly ScheduleList Schedules;
		public readonly UploadQueue Uploads;

		public static SettingsStorage Inst
		{
			get
			{
				lock (_Lock)
					return _Inst ?? (_Inst = new SettingsStorage(GetDefaultFileName()));
			}
		}

		/// <summary>
		/// Opens the storage in the data folder anew, creating it when it is missing.
		/// </summary>
		public static SettingsStorage Open()
		{
			lock (_Lock)
				return _Inst = new SettingsStorage(GetDefaultFileName());
		}

		public static string GetDefaultFileName()
		{
			return Path.Combine(AppInfo.AppDataLocal, "AgentSettings.sqlite");
		}

		private SettingsStorage(string fileName)
			: base(fileName, new MainUpgradeStorage(), CurrentVersion)
		{
			Configuration = new ConfigurationItems(this);
			RevRegistrator = new RevRegistrator(this);
			SqlServers = new SqlServerList(this);
			Errors = new ErrorList(this);
			Restores = new RestoreHistory(this);
			UploadLocations = new UploadLocationList(this);
			Schedules = new ScheduleList(this);
			Uploads = new UploadQueue(this);
			if (WasCreated)
				Configuration.AgentID.SetValue(Guid.NewGuid());
		}
	}
}
