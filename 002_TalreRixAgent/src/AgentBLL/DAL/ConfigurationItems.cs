using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The options of the main storage, kept as text by id in its Configuration table. Ids 1 to
	/// 3 are the agent's own; clients may read and write any id, and read the options of
	/// AgentOption (the GUI's) as their defaults until they are set.
	/// </summary>
	public class ConfigurationItems
	{
		private readonly SqliteStorage _Storage;

		public readonly ConfigItem<Guid> AgentID;

		public readonly ConfigItem<bool> SendReportsFromAgent;

		/// <summary>
		/// The XML of the e-mail notifications' TransNotificationSettings; empty while none are set.
		/// </summary>
		public readonly ConfigItem<string> NotificationSettings;

		private static readonly Dictionary<int, string> Defaults = new Dictionary<int, string>
		{
			{ AgentOption.Login, string.Empty },
			{ AgentOption.Pass, string.Empty },
			{ AgentOption.ValidateIntegrity, "1" },
			{ AgentOption.ValidationCpuUsage, "50" },
			{ AgentOption.DoNotSendErrorReports, "0" },
			{ AgentOption.DisableAD, "0" },
			{ AgentOption.StoreHistoryLengthInMonths, "12" },
			{ AgentOption.FileBackupEnabled, "0" }
		};

		public ConfigurationItems(SqliteStorage storage)
		{
			_Storage = storage;
			AgentID = new ConfigItem<Guid>(this, 1, Guid.Empty);
			SendReportsFromAgent = new ConfigItem<bool>(this, 2, true);
			NotificationSettings = new ConfigItem<string>(this, 3, string.Empty);
		}

		/// <summary>
		/// Null when the option has never been set and has no default.
		/// </summary>
		public string GetOption(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT Value FROM Configuration WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				var value = command.ExecuteScalar();
				string def;
				if (value == null || value is DBNull)
					return Defaults.TryGetValue(id, out def) ? def : null;
				return (string)value;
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
