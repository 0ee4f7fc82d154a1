using System.IO;
using System.Text;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DalServiceObjects;
using TalreRix.SharedLocalBLL.DAL;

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

		/// <summary>
		/// select with the dashboard's filter: the server's rows, of one database unless
		/// databaseName is empty, and, where dateColumn and range are given, within the range;
		/// the caller appends its grouping and order.
		/// </summary>
		public static SqliteCommand CreateHistoryCommand(SqliteConnection connection, string select, string databaseColumn, string dateColumn, int sqlServerId, string databaseName, HistoryRange range)
		{
			var text = new StringBuilder(select).Append(" WHERE SqlServerId = @server");
			var command = new SqliteCommand(connection);
			command.Parameters.AddWithValue("@server", sqlServerId);
			if (!string.IsNullOrEmpty(databaseName))
			{
				text.Append(" AND ").Append(databaseColumn).Append(" = @db COLLATE NOCASE");
				command.Parameters.AddWithValue("@db", databaseName);
			}
			if (dateColumn != null && range != null)
			{
				text.AppendFormat(" AND {0} >= @from AND {0} <= @to", dateColumn);
				command.Parameters.AddWithValue("@from", range.FromUtc.Ticks);
				command.Parameters.AddWithValue("@to", range.ToUtc.Ticks);
			}
			command.CommandText = text.ToString();
			return command;
		}
	}
}
