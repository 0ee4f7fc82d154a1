using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The revisions' uploads to their locations, kept in the main storage's Rev2UploadLocations
	/// table: queued by a backup that asks for them, tried by the upload worker once the backup
	/// succeeded, given up by the user (skip, cancel, a location removed).
	/// </summary>
	public class UploadQueue
	{
		private const string Columns = "SELECT u.Id, u.RevisionGuid, u.LocationId, u.ExpireInDays, u.ExpireLength, r.SqlServerId, s.Name, " +
			"r.DatabaseName, r.FileName, r.BackupType, r.StartCreateUtc FROM Rev2UploadLocations u JOIN Revisions r ON r.Guid = u.RevisionGuid " +
			"LEFT JOIN SqlServers s ON s.Id = r.SqlServerId";

		/// <summary>
		/// The states in which an upload is still to be done, and so can be given up.
		/// </summary>
		private static readonly string NotDone = string.Format("({0}, {1}, {2}, {3}, {4})", (int)UploadStatus.NotStarted,
			(int)UploadStatus.Queued, (int)UploadStatus.Pending, (int)UploadStatus.Failed, (int)UploadStatus.Paused);

		private readonly SqliteStorage _Storage;

		public UploadQueue(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// The copy expires after expireLength days, or (expireInDays false) once expireLength newer
		/// full backups of the database are on the location; 0 keeps it.
		/// </summary>
		public void Queue(Guid revisionGuid, int locationId, bool expireInDays, int expireLength)
		{
			Execute("INSERT INTO Rev2UploadLocations (RevisionGuid, LocationId, UploadStatus, ExpireInDays, ExpireLength) VALUES (@guid, @location, @status, @inDays, @length)",
				"@guid", revisionGuid.ToString(), "@location", locationId, "@status", (int)UploadStatus.Queued, "@inDays", expireInDays, "@length", expireLength);
		}

		/// <summary>
		/// The queued uploads of revisions backed up successfully, oldest first.
		/// </summary>
		public QueuedUpload[] GetQueued()
		{
			return Read(" WHERE u.UploadStatus = @status AND r.Status = @success ORDER BY u.Id",
				"@status", (int)UploadStatus.Queued, "@success", RevRegistrator.StatusSuccess);
		}

		/// <summary>
		/// The database's revisions uploaded to the location, newest first.
		/// </summary>
		public QueuedUpload[] GetUploaded(int locationId, int sqlServerId, string databaseName)
		{
			return Read(" WHERE u.LocationId = @location AND u.UploadStatus = @status AND r.SqlServerId = @server AND r.DatabaseName = @db ORDER BY r.StartCreateUtc DESC",
				"@location", locationId, "@status", (int)UploadStatus.Success, "@server", sqlServerId, "@db", databaseName);
		}

		/// <summary>
		/// The time of a successful upload is kept with it.
		/// </summary>
		public void SetStatus(int id, UploadStatus status, string message)
		{
			Execute("UPDATE Rev2UploadLocations SET UploadStatus = @status, Message = @message, UploadedUtc = @uploaded WHERE Id = @id",
				"@id", id, "@status", (int)status, "@message", message, "@uploaded", status == UploadStatus.Success ? (object)DateTime.UtcNow.Ticks : null);
		}

		/// <summary>
		/// An upload still in progress at start was broken off by the agent's stop: it is tried again.
		/// </summary>
		public void RequeueInterrupted()
		{
			Execute("UPDATE Rev2UploadLocations SET UploadStatus = @queued WHERE UploadStatus = @inProgress",
				"@queued", (int)UploadStatus.Queued, "@inProgress", (int)UploadStatus.InProgress);
		}

		/// <summary>
		/// The copy is no longer on its location.
		/// </summary>
		public void Remove(int id)
		{
			Execute("DELETE FROM Rev2UploadLocations WHERE Id = @id", "@id", id);
		}

		/// <summary>
		/// The revision's uploads not done yet are skipped; answers how many.
		/// </summary>
		public int Skip(Guid revisionGuid)
		{
			return Execute("UPDATE Rev2UploadLocations SET UploadStatus = @skipped WHERE RevisionGuid = @guid AND UploadStatus IN " + NotDone,
				"@skipped", (int)UploadStatus.Skipped, "@guid", revisionGuid.ToString());
		}

		/// <summary>
		/// The uploads to a location removed are skipped.
		/// </summary>
		public void SkipForLocation(int locationId)
		{
			Execute("UPDATE Rev2UploadLocations SET UploadStatus = @skipped WHERE LocationId = @location AND UploadStatus IN " + NotDone,
				"@skipped", (int)UploadStatus.Skipped, "@location", locationId);
		}

		private int Execute(string sql, params object[] parameters)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = Create(connection, sql, parameters))
				return command.ExecuteNonQuery();
		}

		private QueuedUpload[] Read(string where, params object[] parameters)
		{
			var list = new List<QueuedUpload>();
			using (var connection = _Storage.OpenConnection())
			using (var command = Create(connection, Columns + where, parameters))
			using (var reader = command.ExecuteReader())
				while (reader.Read())
					list.Add(new QueuedUpload
					{
						Id = reader.GetInt32(0),
						RevisionGuid = new Guid(reader.GetString(1)),
						LocationId = reader.GetInt32(2),
						ExpireInDays = reader.GetBoolean(3),
						ExpireLength = reader.GetInt32(4),
						SqlServerId = reader.GetInt32(5),
						SqlServerName = reader.IsDBNull(6) ? null : reader.GetString(6),
						DatabaseName = reader.GetString(7),
						FileName = reader.IsDBNull(8) ? null : reader.GetString(8),
						BackupType = (RevBackupType)reader.GetInt32(9),
						StartCreateUtc = new DateTime(reader.GetInt64(10), DateTimeKind.Utc)
					});
			return list.ToArray();
		}

		private static SqliteCommand Create(SqliteConnection connection, string sql, object[] parameters)
		{
			var command = new SqliteCommand(sql, connection);
			for (int i = 0; i < parameters.Length; i += 2)
				command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
			return command;
		}
	}
}
