/*
 * Stores the scheduled restore tasks of registered SQL Servers as XML rows with their next run,
 * last run and last run message. It also records which revisions each task has queued. Save
 * assigns a new task its row id before serializing it. GetDue picks the tasks whose next run has
 * passed, and SetRun records a finished run and the next one. WasQueued and AddQueued let a run
 * skip revisions it queued before.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore
{
	/// <summary>
	/// The scheduled restore tasks of the registered SQL Servers (ScheduledRestoreTasks, each as the
	/// XML of its ScheduledRestoreTask, with its next and last run), and the revisions each task
	/// has queued for restore (ScheduledRestoreRevisions), which it does not restore again.
	/// </summary>
	public class ScheduledRestoreList
	{
		private readonly SqliteStorage _Storage;

		public ScheduledRestoreList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// A task with Id 0 is added, another replaces the stored one; its next run is nextRunUtc.
		/// </summary>
		public int Save(int sqlServerId, ScheduledRestoreTask task, DateTime nextRunUtc)
		{
			using (var connection = _Storage.OpenConnection())
			{
				// A new task first gets a row with empty XML only to obtain its id, which the
				// following UPDATE then serializes into the XML.
				if (task.Id == 0)
					using (var command = new SqliteCommand("INSERT INTO ScheduledRestoreTasks (SqlServerId, Xml) VALUES (@server, ''); SELECT last_insert_rowid();", connection))
					{
						command.Parameters.AddWithValue("@server", sqlServerId);
						task.Id = Convert.ToInt32(command.ExecuteScalar());
					}
				// This also sets SqlServerId, so saving an existing task can move it to another
				// server; zero affected rows means the id is not stored.
				using (var command = new SqliteCommand("UPDATE ScheduledRestoreTasks SET SqlServerId = @server, Xml = @xml, NextRunUtc = @next WHERE Id = @id", connection))
				{
					command.Parameters.AddWithValue("@server", sqlServerId);
					command.Parameters.AddWithValue("@xml", XmlText.ToXml(task));
					command.Parameters.AddWithValue("@next", nextRunUtc.Ticks);
					command.Parameters.AddWithValue("@id", task.Id);
					if (command.ExecuteNonQuery() == 0)
						throw NotKept(task.Id);
				}
			}
			return task.Id;
		}

		public ScheduledRestoreTaskWithDetails Get(int id)
		{
			var list = Read("WHERE Id = @id", "@id", id);
			if (list.Count == 0)
				throw NotKept(id);
			return list[0];
		}

		public List<ScheduledRestoreTaskWithDetails> GetForSqlServer(int sqlServerId)
		{
			return Read("WHERE SqlServerId = @server", "@server", sqlServerId);
		}

		/// <summary>
		/// The tasks whose next run has come.
		/// </summary>
		public List<ScheduledRestoreTaskWithDetails> GetDue(DateTime nowUtc)
		{
			// NextRunUtc > 0 keeps tasks stored with 0 ticks, such as DateTime.MinValue, out of
			// the list: with now at tick 500, a task at 400 is due and one at 0 is not.
			return Read("WHERE NextRunUtc > 0 AND NextRunUtc <= @now", "@now", nowUtc.Ticks);
		}

		public void SetRun(int id, DateTime lastRunUtc, string message, DateTime nextRunUtc)
		{
			// The affected row count is not checked, so an unknown id changes nothing.
			Execute("UPDATE ScheduledRestoreTasks SET LastRunUtc = @last, LastRunMessage = @message, NextRunUtc = @next WHERE Id = @id",
				"@id", id, "@last", lastRunUtc.Ticks, "@message", message, "@next", nextRunUtc.Ticks);
		}

		public void Delete(int id)
		{
			// The revisions are removed only after the task row was deleted; a missing id throws
			// before they are touched.
			if (Execute("DELETE FROM ScheduledRestoreTasks WHERE Id = @id", "@id", id) == 0)
				throw NotKept(id);
			Execute("DELETE FROM ScheduledRestoreRevisions WHERE TaskId = @id", "@id", id);
		}

		public bool WasQueued(int taskId, Guid revisionGuid)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT COUNT(*) FROM ScheduledRestoreRevisions WHERE TaskId = @id AND RevisionGuid = @rev", connection))
			{
				command.Parameters.AddWithValue("@id", taskId);
				// Revision GUIDs are kept as the text of Guid.ToString(), so AddQueued and
				// WasQueued must use the same format.
				command.Parameters.AddWithValue("@rev", revisionGuid.ToString());
				return Convert.ToInt32(command.ExecuteScalar()) > 0;
			}
		}

		public void AddQueued(int taskId, Guid revisionGuid)
		{
			Execute("INSERT INTO ScheduledRestoreRevisions (TaskId, RevisionGuid) VALUES (@id, @rev)", "@id", taskId, "@rev", revisionGuid.ToString());
		}

		/// <summary>
		/// parameters holds name/value pairs with the name first; the affected row count is
		/// returned, and Delete uses it to detect a missing task.
		/// </summary>
		private int Execute(string sql, params object[] parameters)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand(sql, connection))
			{
				for (int i = 0; i < parameters.Length; i += 2)
					command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
				return command.ExecuteNonQuery();
			}
		}

		private List<ScheduledRestoreTaskWithDetails> Read(string condition, string parameter, object value)
		{
			var list = new List<ScheduledRestoreTaskWithDetails>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT Xml, NextRunUtc, LastRunUtc, LastRunMessage FROM ScheduledRestoreTasks " + condition + " ORDER BY Id", connection))
			{
				// The parameter is bound every time, so each caller passes a condition that uses
				// exactly one parameter.
				command.Parameters.AddWithValue(parameter, value);
				// Times come back as UTC DateTimes built from ticks; a NULL LastRunMessage reads
				// as an empty string.
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new ScheduledRestoreTaskWithDetails
						{
							Task = XmlText.FromXml<ScheduledRestoreTask>(reader.GetString(0)),
							NextRunUtc = new DateTime(reader.GetInt64(1), DateTimeKind.Utc),
							LastRunUtc = new DateTime(reader.GetInt64(2), DateTimeKind.Utc),
							LastRunMessage = reader.IsDBNull(3) ? string.Empty : reader.GetString(3)
						});
			}
			return list;
		}

		/// <summary>
		/// Returns the exception rather than throwing it, so callers write throw NotKept(id).
		/// </summary>
		private static Exception NotKept(int id)
		{
			return new KnownException(string.Format("No scheduled restore task with id {0} is kept.", id));
		}
	}
}
