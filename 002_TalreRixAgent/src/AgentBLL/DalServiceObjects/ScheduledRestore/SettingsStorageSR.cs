using System.IO;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;

namespace TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore
{
	/// <summary>
	/// The scheduled-restore settings storage.
	/// </summary>
	public class SettingsStorageSR : SqliteStorage
	{
		public const int CurrentVersion = 6;

		private static readonly object _Lock = new object();
		private static SettingsStorageSR _Inst;

		public static SettingsStorageSR Inst
		{
			get
			{
				lock (_Lock)
					return _Inst ?? (_Inst = new SettingsStorageSR(GetDefaultFileName()));
			}
		}

		/// <summary>
		/// Opens the storage in the data folder anew, creating it when it is missing.
		/// </summary>
		public static SettingsStorageSR Open()
		{
			lock (_Lock)
				return _Inst = new SettingsStorageSR(GetDefaultFileName());
		}

		public static string GetDefaultFileName()
		{
			return Path.Combine(AppInfo.AppDataLocal, "AgentSettingsSR.sqlite");
		}

		/// <summary>
		/// The scheduled restore tasks.
		/// </summary>
		public readonly ScheduledRestoreList Tasks;

		private SettingsStorageSR(string fileName)
			: base(fileName, new SrUpgradeStorage(), CurrentVersion)
		{
			Tasks = new ScheduledRestoreList(this);
		}
	}
}
