using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The options of the main storage, kept as text by id in its Configuration table. Ids 1 to
	/// 3 are the agent's own, ids from 101 the account's state as activation and the account's
	/// updates give it and the newest version the update check found, ids from 201 the GUI's
	/// (AgentOption), read as their defaults until they are set; clients may read any id and write
	/// any but the account's state.
	/// </summary>
	public class ConfigurationItems
	{
		private readonly SqliteStorage _Storage;

		public readonly ConfigItem<Guid> AgentID;

		public readonly ConfigItem<bool> DoNotSendErrorReports;

		/// <summary>
		/// 0 until the agent is activated: an agent never activated has no plan.
		/// </summary>
		public readonly ConfigItem<int> AccountId;

		public readonly ConfigItem<bool> PlanIsTrial;

		/// <summary>
		/// DateTime.MinValue when the plan has no end.
		/// </summary>
		public readonly ConfigItem<DateTime> PlanPeriodEndUtc;

		public readonly ConfigItem<DateTime> PlanGracePeriodEndUtc;

		/// <summary>
		/// Bytes the account's cloud storage holds, and its quota (0: none).
		/// </summary>
		public readonly ConfigItem<long> UsedDiskSpace;

		public readonly ConfigItem<long> DiskSpaceQuota;

		/// <summary>
		/// Percentages of the quota: from ThresholdNonStrict the use is told, from Threshold
		/// warned of.
		/// </summary>
		public readonly ConfigItem<int> DiskSpaceThreshold;

		public readonly ConfigItem<int> DiskSpaceThresholdNonStrict;

		/// <summary>
		/// Empty until the update check finds a version.
		/// </summary>
		public readonly ConfigItem<string> NewAgentVersion;

		public readonly ConfigItem<string> NewAgentVersionUrl;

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
			DoNotSendErrorReports = new ConfigItem<bool>(this, AgentOption.DoNotSendErrorReports, false);
			NotificationSettings = new ConfigItem<string>(this, 3, string.Empty);
			AccountId = new ConfigItem<int>(this, 101, 0);
			PlanIsTrial = new ConfigItem<bool>(this, 102, false);
			PlanPeriodEndUtc = new ConfigItem<DateTime>(this, 103, DateTime.MinValue);
			PlanGracePeriodEndUtc = new ConfigItem<DateTime>(this, 104, DateTime.MinValue);
			UsedDiskSpace = new ConfigItem<long>(this, 105, 0);
			DiskSpaceQuota = new ConfigItem<long>(this, 106, 0);
			DiskSpaceThreshold = new ConfigItem<int>(this, 107, 90);
			DiskSpaceThresholdNonStrict = new ConfigItem<int>(this, 108, 80);
			NewAgentVersion = new ConfigItem<string>(this, 109, string.Empty);
			NewAgentVersionUrl = new ConfigItem<string>(this, 110, string.Empty);
		}

		/// <summary>
		/// Ids 101 to 108: the account's id, plan and cloud storage use.
		/// </summary>
		public static bool IsAccountState(int id)
		{
			return id >= 101 && id <= 108;
		}

		/// <summary>
		/// The account's state (ids 101 to 108) as the GUI reads it; a login (201) makes the
		/// account a registered one.
		/// </summary>
		public AccountStateInfo GetAccountState(DateTime nowUtc)
		{
			return AccountStateInfo.Create(AccountId.GetValue(), PlanIsTrial.GetValue(), PlanPeriodEndUtc.GetValue(), PlanGracePeriodEndUtc.GetValue(),
				UsedDiskSpace.GetValue(), DiskSpaceQuota.GetValue(), GetOption(AgentOption.Login), nowUtc);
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
	
		/// <summary>
		/// The option reads as its default again (deactivation clears the account's state).
		/// </summary>
		public void ClearOption(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("DELETE FROM Configuration WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				command.ExecuteNonQuery();
			}
		}
}
}
