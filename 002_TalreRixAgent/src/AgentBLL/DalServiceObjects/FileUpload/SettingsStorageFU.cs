using System.IO;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;

namespace TalreRix.AgentBLL.DalServiceObjects.FileUpload
{
	/// <summary>
	/// The files-upload settings storage.
	/// </summary>
	public class SettingsStorageFU : SqliteStorage
	{
		public readonly FileBackupStorage FileBackup;

		public const int CurrentVersion = 5;

		private static readonly object _Lock = new object();
		private static SettingsStorageFU _Inst;

		public static SettingsStorageFU Inst
		{
			get
			{
				lock (_Lock)
					return _Inst ?? (_Inst = new SettingsStorageFU(GetDefaultFileName()));
			}
		}

		/// <summary>
		/// Opens the storage in the data folder anew, creating it when it is missing.
		/// </summary>
		public static SettingsStorageFU Open()
		{
			lock (_Lock)
				return _Inst = new SettingsStorageFU(GetDefaultFileName());
		}

		public static string GetDefaultFileName()
		{
			return Path.Combine(AppInfo.AppDataLocal, "AgentSettingsFU.sqlite");
		}

		private SettingsStorageFU(string fileName)
			: base(fileName, new FuUpgradeStorage(), CurrentVersion)
		{
			FileBackup = new FileBackupStorage(this);
		}
	}
}
