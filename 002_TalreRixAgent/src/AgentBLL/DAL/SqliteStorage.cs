using System.IO;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DalServiceObjects;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// A local storage: one SQLite file whose schema version is its user_version. A missing file
	/// is created by running every upgrade step up to the current version.
	/// </summary>
	public abstract class SqliteStorage
	{
		public string FileName { get; private set; }

		protected SqliteStorage(string fileName, IUpgradeStorage upgradeScripts, int currentVersion)
		{
			FileName = fileName;
			if (!File.Exists(fileName))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
				using (var connection = OpenConnection(fileName))
					SettingsStorageUpgrader.RaiseVersion(connection, upgradeScripts, 0, currentVersion, null, fileName);
				WasCreated = true;
			}
		}

		/// <summary>
		/// True when this object created the file.
		/// </summary>
		protected bool WasCreated { get; private set; }

		public SqliteConnection OpenConnection()
		{
			return OpenConnection(FileName);
		}

		public static SqliteConnection OpenConnection(string fileName)
		{
			var connection = new SqliteConnection("Data Source=" + fileName + ";Version=3");
			connection.Open();
			return connection;
		}
	}
}
