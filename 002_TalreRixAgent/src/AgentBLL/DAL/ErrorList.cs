/*
 * Records the agent's errors and warnings as rows stamped with UTC ticks. It reads them back
 * either grouped by kind or as counts of errors and warnings, and it marks kinds as dismissed.
 * Each method opens and disposes its own connection from the shared storage, so no state lives
 * between calls. Get and GetSummary count only rows whose Dismissed flag is still 0, so once
 * Dismiss has run on a kind, its rows drop out of both.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The errors and warnings of the agent's work on the registered servers, kept in the main
	/// storage's Errors table. The dashboard shows those not dismissed, one line for each kind
	/// (severity, area and message) with how often and where it happened.
	/// </summary>
	public class ErrorList
	{
		private readonly SqliteStorage _Storage;

		public ErrorList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		public void Add(int sqlServerId, string databaseName, EventsType severity, string area, string message)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("INSERT INTO Errors (SqlServerId, DatabaseName, Severity, Area, Message, DateUtc) " +
				"VALUES (@server, @db, @severity, @area, @message, @date)", connection))
			{
				command.Parameters.AddWithValue("@server", sqlServerId);
				command.Parameters.AddWithValue("@db", databaseName);
				command.Parameters.AddWithValue("@severity", (int)severity);
				command.Parameters.AddWithValue("@area", area);
				command.Parameters.AddWithValue("@message", message);
				// The date is stored as a tick count, so MAX(DateUtc) in Get compares numerically
				// and reads back through new DateTime(ticks).
				command.Parameters.AddWithValue("@date", DateTime.UtcNow.Ticks);
				command.ExecuteNonQuery();
			}
		}

		public ErrorItem[] Get(int sqlServerId, string databaseName, HistoryRange range)
		{
			var list = new List<ErrorItem>();
			using (var connection = _Storage.OpenConnection())
			using (var command = SqliteStorage.CreateHistoryCommand(connection,
				"SELECT Severity, Area, Message, GROUP_CONCAT(DISTINCT DatabaseName), MAX(DateUtc), COUNT(*) FROM Errors",
				"DatabaseName", "DateUtc", sqlServerId, databaseName, range))
			{
				// The added text starts with AND, so it relies on the command built by
				// CreateHistoryCommand ending in a WHERE condition; GROUP BY and ORDER BY must
				// follow every filter. For example, three rows of one kind in databases A and B
				// give one item with Databases A and B, Count 3 and the newest of the three dates.
				command.CommandText += " AND Dismissed = 0 GROUP BY Severity, Area, Message ORDER BY MAX(DateUtc) DESC";
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new ErrorItem
						{
							Severity = (EventsType)reader.GetInt32(0),
							Area = reader.IsDBNull(1) ? null : reader.GetString(1),
							Message = reader.IsDBNull(2) ? null : reader.GetString(2),
							Databases = reader.IsDBNull(3) ? new string[0] : reader.GetString(3).Split(','),
							LastDateUtc = new DateTime(Convert.ToInt64(reader.GetValue(4)), DateTimeKind.Utc),
							Count = Convert.ToInt32(reader.GetValue(5))
						});
			}
			return list.ToArray();
		}

		/// <summary>
		/// The errors and warnings not dismissed, of any date.
		/// </summary>
		public EventsSummary GetSummary(int sqlServerId, string databaseName)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = SqliteStorage.CreateHistoryCommand(connection,
				"SELECT IFNULL(SUM(Severity = @error), 0), IFNULL(SUM(Severity = @warning), 0) FROM Errors",
				"DatabaseName", null, sqlServerId, databaseName, null))
			{
				command.CommandText += " AND Dismissed = 0";
				// Each comparison counts as 1 when true, so severities Error, Error, Warning give
				// 2 and 1; SUM over no rows is NULL, hence the IFNULL to 0.
				command.Parameters.AddWithValue("@error", (int)EventsType.Error);
				command.Parameters.AddWithValue("@warning", (int)EventsType.Warning);
				using (var reader = command.ExecuteReader())
				{
					// An aggregate without GROUP BY always yields exactly one row, so the result
					// of Read is not checked.
					reader.Read();
					return new EventsSummary { Errors = Convert.ToInt32(reader.GetValue(0)), Warnings = Convert.ToInt32(reader.GetValue(1)) };
				}
			}
		}

		/// <summary>
		/// Every occurrence of the error's kind on the server.
		/// </summary>
		public void Dismiss(int sqlServerId, ErrorItem error)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE Errors SET Dismissed = 1 WHERE SqlServerId = @server AND Severity = @severity " +
				"AND IFNULL(Area, '') = @area AND IFNULL(Message, '') = @message", connection))
			{
				command.Parameters.AddWithValue("@server", sqlServerId);
				command.Parameters.AddWithValue("@severity", (int)error.Severity);
				// A null Area or Message is sent as empty, and the SQL wraps the stored columns in
				// IFNULL, so a kind read back with a null area still matches its rows stored with
				// NULL. The update has no database condition, so the rows of every database are
				// dismissed.
				command.Parameters.AddWithValue("@area", error.Area ?? string.Empty);
				command.Parameters.AddWithValue("@message", error.Message ?? string.Empty);
				command.ExecuteNonQuery();
			}
		}
	}
}
