/*
 * Reads and writes upload locations, each a storage type number plus an optional XML parameter
 * text. Every read goes through GetAll, which loads the whole table in id order. Save chooses an
 * insert or an update by whether Id is 0.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The upload locations kept in the main storage's UploadLocations table.
	/// </summary>
	public class UploadLocationList
	{
		private readonly SqliteStorage _Storage;

		public UploadLocationList(SqliteStorage storage)
		{
			_Storage = storage;
		}

		public UploadLocationInfo[] GetAll()
		{
			var list = new List<UploadLocationInfo>();
			using (var connection = _Storage.OpenConnection())
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT Id, Type, XmlParameters FROM UploadLocations ORDER BY Id";
				// Type is stored as the int value of UploadStorageType and cast back.
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new UploadLocationInfo
						{
							Id = reader.GetInt32(0),
							Type = (UploadStorageType)reader.GetInt32(1),
							XmlParameters = reader.IsDBNull(2) ? null : reader.GetString(2)
						});
			}
			return list.ToArray();
		}

		/// <summary>
		/// Null when no location has the id.
		/// </summary>
		public UploadLocationInfo Get(int id)
		{
			// Scans the full table for each lookup.
			return Array.Find(GetAll(), x => x.Id == id);
		}

		/// <summary>
		/// A location with Id 0 is added; Value is its id.
		/// </summary>
		public int Save(UploadLocationInfo info)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand(info.Id == 0
				? "INSERT INTO UploadLocations (Type, XmlParameters) VALUES (@type, @xml); SELECT last_insert_rowid();"
				: "UPDATE UploadLocations SET Type = @type, XmlParameters = @xml WHERE Id = @id; SELECT @id;", connection))
			{
				// @id is bound for both statements; after an update, SELECT @id returns the given
				// id whether or not a row matched.
				command.Parameters.AddWithValue("@id", info.Id);
				command.Parameters.AddWithValue("@type", (int)info.Type);
				command.Parameters.AddWithValue("@xml", info.XmlParameters);
				// For an insert, last_insert_rowid() gives the new id.
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}

		public void Remove(int id)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("DELETE FROM UploadLocations WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@id", id);
				// A missing id deletes nothing and raises no error.
				command.ExecuteNonQuery();
			}
		}
	}
}
