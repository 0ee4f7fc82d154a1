/*
 * Keeps the SQL Servers the agent knows, one row each with display name, authentication mode and
 * login, under unique names. Add uses Find to check that the name is free before inserting. Update
 * and Delete throw a KnownException when the id matches no row. All reads go through Read, whose
 * column order is fixed by Columns, and both writes bind their values through AddValues.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The SQL Servers registered with the agent, kept in the main storage's SqlServers table with
	/// the login the agent uses for them.
	/// </summary>
	public class SqlServerList
	{
		/// <summary>
		/// Read takes these columns by position, so their order must match the reader indexes 0 to
		/// 5.
		/// </summary>
		private const string Columns = "Id, Name, DisplayName, WinAuth, Login, Password";

		private readonly SqliteStorage _Storage;

		public SqlServerList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// A name already registered (compared case-insensitively) is refused.
		/// </summary>
		public int Add(SqlServerInfo info)
		{
			// Find compares with SQLite's NOCASE collation, which folds only ASCII letters, so
			// names that differ only in the case of other letters count as different.
			if (Find(info.Name) != null)
				throw new KnownException(string.Format("The SQL Server {0} is already registered.", info.Name));
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("INSERT INTO SqlServers (Name, DisplayName, WinAuth, Login, Password) VALUES (@name, @displayName, @winAuth, @login, @password); SELECT last_insert_rowid();", connection))
			{
				AddValues(command, info);
				// The batch's second statement returns the new row's id.
				return System.Convert.ToInt32(command.ExecuteScalar());
			}
		}

		/// <summary>
		/// The name stays: an update changes how the server is shown and logged into.
		/// </summary>
		public void Update(SqlServerInfo info)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE SqlServers SET DisplayName = @displayName, WinAuth = @winAuth, Login = @login, Password = @password WHERE Id = @id", connection))
			{
				AddValues(command, info);
				command.Parameters.AddWithValue("@id", info.Id);
				// Zero affected rows means no server has the id.
				if (command.ExecuteNonQuery() == 0)
					throw new KnownException(NotRegistered(info.Id));
			}
		}

		public void Delete(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("DELETE FROM SqlServers WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				if (command.ExecuteNonQuery() == 0)
					throw new KnownException(NotRegistered(id));
			}
		}

		public SqlServerInfo Get(int id)
		{
			var list = Read("WHERE Id = @id", "@id", id);
			if (list.Count == 0)
				throw new KnownException(NotRegistered(id));
			return list[0];
		}

		/// <summary>
		/// Null when no server is registered under that name.
		/// </summary>
		public SqlServerInfo Find(string name)
		{
			// Returns the first match; Add keeps names unique under this same comparison.
			var list = Read("WHERE Name = @name COLLATE NOCASE", "@name", name);
			return list.Count == 0 ? null : list[0];
		}

		private List<SqlServerInfo> Read(string condition, string parameter, object value)
		{
			var list = new List<SqlServerInfo>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT " + Columns + " FROM SqlServers " + condition, connection))
			{
				if (parameter != null)
					command.Parameters.AddWithValue(parameter, value);
				// DisplayName, Login and Password may be NULL in the table and come back as null,
				// while Name and WinAuth are read as non-null.
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new SqlServerInfo
						{
							Id = reader.GetInt32(0),
							Name = reader.GetString(1),
							DisplayName = reader.IsDBNull(2) ? null : reader.GetString(2),
							WinAuth = reader.GetBoolean(3),
							Login = reader.IsDBNull(4) ? null : reader.GetString(4),
							Password = reader.IsDBNull(5) ? null : reader.GetString(5)
						});
			}
			return list;
		}

		/// <summary>
		/// Binds the five value parameters named by both the INSERT and the UPDATE.
		/// </summary>
		private static void AddValues(SqliteCommand command, SqlServerInfo info)
		{
			command.Parameters.AddWithValue("@name", info.Name);
			command.Parameters.AddWithValue("@displayName", info.DisplayName);
			command.Parameters.AddWithValue("@winAuth", info.WinAuth);
			command.Parameters.AddWithValue("@login", info.Login);
			command.Parameters.AddWithValue("@password", info.Password);
		}

		/// <summary>
		/// One message text for every failure on a missing id.
		/// </summary>
		private static string NotRegistered(int id)
		{
			return string.Format("No SQL Server with id {0} is registered.", id);
		}
	}
}
