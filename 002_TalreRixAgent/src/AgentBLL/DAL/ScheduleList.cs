/*
 * Stores each backup schedule group of a registered SQL Server as one row of XML and reads it back
 * by deserializing that XML. Save gives a new group its row id before serializing, so the stored
 * XML carries its own id. It also numbers the group's databases so that a database keeps its id
 * across saves by name. Get, GetForSqlServer and GetAll share Read, which returns groups in id
 * order.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The backup schedule groups of the registered SQL Servers, kept in the main storage's
	/// ScheduleGroups table, each as the XML of its ScheduleGroup.
	/// </summary>
	public class ScheduleList
	{
		private readonly SqliteStorage _Storage;

		public ScheduleList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// A group with Id 0 is added, another replaces the stored one. Its databases keep their
		/// ids by name; new ones get the next ids of the group.
		/// </summary>
		public int Save(int sqlServerId, ScheduleGroup group)
		{
			// Database ids start at 1 and, for a stored group, continue above its highest stored
			// id: with stored A=1 and B=3, a saved group holding B and C gives B 3 and C 4.
			int nextDbId = 1;
			var known = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			// Get throws when a nonzero Id has no row, so such a group fails here before anything
			// is written.
			if (group.Id != 0)
				foreach (var db in Get(group.Id).Databases)
				{
					known[db.DatabaseName] = db.DatabaseId;
					nextDbId = Math.Max(nextDbId, db.DatabaseId + 1);
				}
			using (var connection = _Storage.OpenConnection())
			{
				// A new row is inserted with empty XML only to obtain its id; SqlServerId is
				// written only here, so an existing group keeps its stored server.
				if (group.Id == 0)
					using (var command = new SqliteCommand("INSERT INTO ScheduleGroups (SqlServerId, Xml) VALUES (@server, ''); SELECT last_insert_rowid();", connection))
					{
						command.Parameters.AddWithValue("@server", sqlServerId);
						group.Id = Convert.ToInt32(command.ExecuteScalar());
					}
				foreach (var db in group.Databases)
				{
					int id;
					db.DatabaseId = known.TryGetValue(db.DatabaseName, out id) ? id : nextDbId++;
					db.ScheduleGroupId = group.Id;
				}
				// Runs after the ids are assigned, so the serialized XML holds the group id and
				// the database ids.
				using (var command = new SqliteCommand("UPDATE ScheduleGroups SET Xml = @xml WHERE Id = @id", connection))
				{
					command.Parameters.AddWithValue("@xml", XmlText.ToXml(group));
					command.Parameters.AddWithValue("@id", group.Id);
					command.ExecuteNonQuery();
				}
			}
			return group.Id;
		}

		public ScheduleGroup Get(int id)
		{
			var list = Read("WHERE Id = @id", "@id", id);
			if (list.Count == 0)
				throw new KnownException(string.Format("No backup schedule with id {0} is kept.", id));
			return list[0];
		}

		public List<ScheduleGroup> GetForSqlServer(int sqlServerId)
		{
			return Read("WHERE SqlServerId = @server", "@server", sqlServerId);
		}

		public List<ScheduleGroup> GetAll()
		{
			return Read(string.Empty, null, null);
		}

		public void Delete(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("DELETE FROM ScheduleGroups WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				if (command.ExecuteNonQuery() == 0)
					throw new KnownException(string.Format("No backup schedule with id {0} is kept.", id));
			}
		}

		private List<ScheduleGroup> Read(string condition, string parameter, object value)
		{
			var list = new List<ScheduleGroup>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT Xml FROM ScheduleGroups " + condition + " ORDER BY Id", connection))
			{
				if (parameter != null)
					command.Parameters.AddWithValue(parameter, value);
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(XmlText.FromXml<ScheduleGroup>(reader.GetString(0)));
			}
			return list;
		}
	}
}
