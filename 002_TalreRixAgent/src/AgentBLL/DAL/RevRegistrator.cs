/*
 * Keeps one Revisions row per backup, identified by its Guid string, with its status held as one
 * of three text constants, and reads revisions back with the upload locations stored in
 * Rev2UploadLocations. A backup calls Add when it starts, which leaves the row Incomplete, then
 * SetResult with its final status and sizes. MarkIncompleteRevisionAsBackupFailed settles rows
 * that a broken-off run left Incomplete. Reads go through RevisionColumns and ReadRevision, which
 * turn the text status into a BackupStatus. DeleteDatabase removes a database's revisions, uploads
 * and errors in one batch.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The backup revisions kept in the main storage.
	/// </summary>
	public class RevRegistrator
	{
		/// <summary>
		/// These are the texts written to the Status column. ToBackupStatus and the SQL in
		/// GetSummary and MarkIncompleteRevisionAsBackupFailed compare against these exact strings,
		/// so changing one strands the rows already stored.
		/// </summary>
		public const string StatusIncomplete = "Incomplete";
		public const string StatusBackupFailed = "BackupFailed";
		public const string StatusSuccess = "Success";

		private readonly SqliteStorage _Storage;

		public RevRegistrator(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// A revision still incomplete at start was left so by a backup that broke off.
		/// </summary>
		public void MarkIncompleteRevisionAsBackupFailed()
		{
			// Every Incomplete row on every server is marked failed, with no other condition. Run
			// while a backup is going on, it would mark that backup's fresh row failed as well.
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE Revisions SET Status = @failed WHERE Status = @incomplete", connection))
			{
				command.Parameters.AddWithValue("@failed", StatusBackupFailed);
				command.Parameters.AddWithValue("@incomplete", StatusIncomplete);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// A backup that starts: its revision stays Incomplete until SetResult.
		/// </summary>
		public void Add(int sqlServerId, TransRevisionInfo revision)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("INSERT INTO Revisions (Status, Guid, SqlServerId, DatabaseName, FileName, BackupType, StorageType, StartCreateUtc) " +
				"VALUES (@status, @guid, @server, @db, @file, @type, @storage, @start)", connection))
			{
				command.Parameters.AddWithValue("@status", StatusIncomplete);
				command.Parameters.AddWithValue("@guid", revision.Guid.ToString());
				command.Parameters.AddWithValue("@server", sqlServerId);
				command.Parameters.AddWithValue("@db", revision.Database);
				command.Parameters.AddWithValue("@file", revision.FileName);
				command.Parameters.AddWithValue("@type", (int)revision.BackupType);
				command.Parameters.AddWithValue("@storage", (int)revision.StorageType);
				// Stored as ticks, so the ordering in GetHistory and the MAX in GetSummary compare
				// start times numerically.
				command.Parameters.AddWithValue("@start", revision.StartCreateUtc.Ticks);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// A status outside the constants is stored as given and reads back as InProgress through
		/// ToBackupStatus. A Guid with no row updates nothing and raises no error.
		/// </summary>
		public void SetResult(Guid revisionGuid, string status, long backupSize, long revisionSize)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE Revisions SET Status = @status, BackupSize = @backup, RevisionSize = @revision WHERE Guid = @guid", connection))
			{
				command.Parameters.AddWithValue("@status", status);
				command.Parameters.AddWithValue("@backup", backupSize);
				command.Parameters.AddWithValue("@revision", revisionSize);
				command.Parameters.AddWithValue("@guid", revisionGuid.ToString());
				command.ExecuteNonQuery();
			}
		}

		public Rev2UploadLocation[] GetUploads(Guid revisionGuid)
		{
			var list = new List<Rev2UploadLocation>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT LocationId, UploadStatus FROM Rev2UploadLocations WHERE RevisionGuid = @guid ORDER BY Id", connection))
			{
				// Ordered by Id, so the locations come back in the order they were stored.
				command.Parameters.AddWithValue("@guid", revisionGuid.ToString());
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(new Rev2UploadLocation { LocationId = reader.GetInt32(0), UploadStatus = (UploadStatus)reader.GetInt32(1) });
			}
			return list.ToArray();
		}

		/// <summary>
		/// The server's revisions (of one database unless databaseName is empty) started within
		/// the range, newest first.
		/// </summary>
		public TransRevisionInfo[] GetHistory(int sqlServerId, string databaseName, HistoryRange range)
		{
			var list = new List<TransRevisionInfo>();
			using (var connection = _Storage.OpenConnection())
			using (var command = SqliteStorage.CreateHistoryCommand(connection,
				RevisionColumns, "DatabaseName", "StartCreateUtc", sqlServerId, databaseName, range))
			{
				command.CommandText += " ORDER BY StartCreateUtc DESC";
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(ReadRevision(reader));
			}
			// Uploads are fetched after the reader and connection have closed, one query per
			// revision, each on its own connection.
			foreach (var revision in list)
				revision.UploadLocations = GetUploads(revision.Guid);
			return list.ToArray();
		}

		/// <summary>
		/// The revision with the Guid and its upload locations, or null when the storage holds none.
		/// </summary>
		public TransRevisionInfo Get(Guid revisionGuid)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand(RevisionColumns + " WHERE Guid = @guid", connection))
			{
				command.Parameters.AddWithValue("@guid", revisionGuid.ToString());
				using (var reader = command.ExecuteReader())
				{
					if (!reader.Read())
						return null;
					var revision = ReadRevision(reader);
					// GetUploads opens a second connection while this reader is still open.
					revision.UploadLocations = GetUploads(revisionGuid);
					return revision;
				}
			}
		}

		/// <summary>
		/// The databases of the server that the revisions name.
		/// </summary>
		public string[] GetDatabases(int sqlServerId)
		{
			var list = new List<string>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT DISTINCT DatabaseName FROM Revisions WHERE SqlServerId = @server AND DatabaseName IS NOT NULL", connection))
			{
				command.Parameters.AddWithValue("@server", sqlServerId);
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(reader.GetString(0));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Forgets the database's revisions, with their uploads, and its errors.
		/// </summary>
		public void DeleteDatabase(int sqlServerId, string databaseName)
		{
			// The upload rows go first because their subquery finds them through the Revisions
			// rows that the second statement deletes. All three statements match the database name
			// with NOCASE, so 'Sales' also removes rows stored as 'SALES'.
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("DELETE FROM Rev2UploadLocations WHERE RevisionGuid IN " +
				"(SELECT Guid FROM Revisions WHERE SqlServerId = @server AND DatabaseName = @db COLLATE NOCASE);" +
				"DELETE FROM Revisions WHERE SqlServerId = @server AND DatabaseName = @db COLLATE NOCASE;" +
				"DELETE FROM Errors WHERE SqlServerId = @server AND DatabaseName = @db COLLATE NOCASE", connection))
			{
				command.Parameters.AddWithValue("@server", sqlServerId);
				command.Parameters.AddWithValue("@db", databaseName);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Ends with FROM Revisions, so Get can add a WHERE and GetHistory can pass it to
		/// CreateHistoryCommand. Its column order is the index order that ReadRevision reads.
		/// </summary>
		private const string RevisionColumns = "SELECT Guid, DatabaseName, FileName, BackupType, StorageType, StartCreateUtc, Status, ValidationStatus, BackupSize, RevisionSize FROM Revisions";

		/// <summary>
		/// Expects the reader to be positioned on a row selected by RevisionColumns; only FileName
		/// is checked for NULL.
		/// </summary>
		private static TransRevisionInfo ReadRevision(SqliteDataReader reader)
		{
			return new TransRevisionInfo
			{
				Guid = new Guid(reader.GetString(0)),
				Database = reader.GetString(1),
				FileName = reader.IsDBNull(2) ? null : reader.GetString(2),
				BackupType = (RevBackupType)reader.GetInt32(3),
				StorageType = (RevStorageType)reader.GetInt32(4),
				StartCreateUtc = new DateTime(reader.GetInt64(5), DateTimeKind.Utc),
				BackupStatus = ToBackupStatus(reader.GetString(6)),
				ValidationStatus = (ValidationStatus)reader.GetInt32(7),
				BackupSize = reader.GetInt64(8),
				RevisionSize = reader.GetInt64(9)
			};
		}

		/// <summary>
		/// All the server's (or database's) revisions: how many, how many failed, when the last
		/// one succeeded.
		/// </summary>
		public BackupSummary GetSummary(int sqlServerId, string databaseName)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = SqliteStorage.CreateHistoryCommand(connection,
				"SELECT COUNT(*), IFNULL(SUM(Status = @failed), 0), MAX(CASE WHEN Status = @success THEN StartCreateUtc END) FROM Revisions",
				"DatabaseName", null, sqlServerId, databaseName, null))
			{
				// Status = @failed counts 1 per failed row, and IFNULL turns the NULL sum of no
				// rows into 0. The CASE gives NULL for rows that did not succeed, and MAX ignores
				// those. For example, Success at t1, BackupFailed, Success at a later t2 and
				// Incomplete give Total 4, Failed 1 and LastSuccessUtc t2; with no success, the
				// last date is null.
				command.Parameters.AddWithValue("@failed", StatusBackupFailed);
				command.Parameters.AddWithValue("@success", StatusSuccess);
				using (var reader = command.ExecuteReader())
				{
					reader.Read();
					return new BackupSummary
					{
						Total = Convert.ToInt32(reader.GetValue(0)),
						Failed = Convert.ToInt32(reader.GetValue(1)),
						LastSuccessUtc = reader.IsDBNull(2) ? (DateTime?)null : new DateTime(Convert.ToInt64(reader.GetValue(2)), DateTimeKind.Utc)
					};
				}
			}
		}

		/// <summary>
		/// Incomplete and any unknown text both become InProgress.
		/// </summary>
		private static BackupStatus ToBackupStatus(string status)
		{
			switch (status)
			{
				case StatusSuccess:
					return BackupStatus.Success;
				case StatusBackupFailed:
					return BackupStatus.Failed;
				default:
					return BackupStatus.InProgress;
			}
		}
	}
}
