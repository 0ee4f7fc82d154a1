using System;
using Mono.Data.Sqlite;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The options of the main storage, kept as text by id in its Configuration table. Ids 1 and
	/// 2 are the agent's own; clients may read and write any id.
	/// </summary>
	public class ConfigurationItems
	{
		private readonly SqliteStorage _Storage;

		public readonly ConfigItem<Guid> AgentID;

		public readonly ConfigItem<bool> SendReportsFromAgent;

		public ConfigurationItems(SqliteStorage storage)
		{
			_Storage = storage;
			AgentID = new ConfigItem<Guid>(this, 1, Guid.Empty);
			SendReportsFromAgent = new ConfigItem<bool>(this, 2, true);
		}

		/// <summary>
		/// Null when the option has never been set.
		/// </summary>
		public string GetOption(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT Value FROM Configuration WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				var value = command.ExecuteScalar();
				return value == null || value is DBNull ? null : (string)value;
			}
		}

		public void SetOption(int id, string value)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("INSERT OR REPLACE INTO Configuration (Id, Value) VALUES (@id, @value)", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				command.Parameters.AddWithValue("@value", value);
				command.ExecuteNonQuery();
			}
		}
	}
}
