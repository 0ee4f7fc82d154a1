/*
 * Tracks each scheduled restore of a backup revision as one row keyed by task and revision Guid,
 * from its start through its final status and log. A worker calls StartRestore, which reuses the
 * row for that task and revision or inserts one, then calls FinishRestore with the returned Id.
 * TryAgain moves a failed row back to Restoring, so the next StartRestore picks up that same row.
 * Get, GetTargetDatabases and GetLogs read the rows for display, with backup-type and task
 * filtering done in memory after the query. Guids are stored in their ToString form, and every
 * lookup converts them the same way.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// The revisions the agent's scheduled restore tasks restored or tried to, kept in the main
	/// storage's RestoredRevisions table.
	/// </summary>
	public class RestoreHistory
	{
		private readonly SqliteStorage _Storage;

		public RestoreHistory(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// Scheduled restore: the databases of the server restored into, which the tree
		/// lists with their restore history.
		/// </summary>
		public string[] GetTargetDatabases(int sqlServerId)
		{
			var list = new List<string>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT DISTINCT TargetDbName FROM RestoredRevisions WHERE SqlServerId = @server AND TargetDbName IS NOT NULL", connection))
			{
				command.Parameters.AddWithValue("@server", sqlServerId);
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						list.Add(reader.GetString(0));
			}
			return list.ToArray();
		}

		/// <summary>
		/// The restores into the server (into one database unless databaseName is empty) of
		/// revisions backed up within the range, of the given backup types, newest first.
		/// </summary>
		public RestoredRevision[] Get(int sqlServerId, string databaseName, HistoryRange range, RevBackupTypeFlags backupTypes, bool onlyFailed)
		{
			var list = new List<RestoredRevision>();
			using (var connection = _Storage.OpenConnection())
			using (var command = SqliteStorage.CreateHistoryCommand(connection,
				"SELECT TaskId, Guid, FileName, TargetDbName, BackupType, StorageType, BackupStartedUtc, RestoreStartedUtc, RevisionSize, SizeToDownload, RestoreStatus, DownloadStatus FROM RestoredRevisions",
				"TargetDbName", "BackupStartedUtc", sqlServerId, databaseName, range))
			{
				// The condition is appended before ORDER BY, which must stay last in the text;
				// like the other added text, it relies on CreateHistoryCommand ending in a WHERE
				// condition.
				if (onlyFailed)
				{
					command.CommandText += " AND RestoreStatus = @failed";
					command.Parameters.AddWithValue("@failed", (int)RestoredRevisionStatus.Failed);
				}
				command.CommandText += " ORDER BY BackupStartedUtc DESC";
				using (var reader = command.ExecuteReader())
					while (reader.Read())
					{
						// Backup type is filtered here rather than in SQL. With backupTypes
						// Full|Differential, a TransactionLog row maps to the TransactionLog flag,
						// the AND gives 0 and the row is skipped. Types without a flag map to None
						// and are always skipped.
						var backupType = (RevBackupType)reader.GetInt32(4);
						if ((ToFlag(backupType) & backupTypes) == 0)
							continue;
						list.Add(new RestoredRevision
						{
							TaskId = reader.GetInt32(0),
							Guid = new Guid(reader.GetString(1)),
							Filename = reader.IsDBNull(2) ? null : reader.GetString(2),
							TargetDbName = reader.IsDBNull(3) ? null : reader.GetString(3),
							BackupType = backupType,
							StorageType = (RevStorageType)reader.GetInt32(5),
							BackupStartedUtc = new DateTime(reader.GetInt64(6), DateTimeKind.Utc),
							RestoreStartedUtc = reader.IsDBNull(7) ? (DateTime?)null : new DateTime(reader.GetInt64(7), DateTimeKind.Utc),
							RevisionSize = reader.GetInt64(8),
							SizeToDownload = reader.GetInt64(9),
							RestoreStatus = (RestoredRevisionStatus)reader.GetInt32(10),
							DownloadStatus = (RestoredRevisionDownloadStatus)reader.GetInt32(11)
						});
					}
			}
			return list.ToArray();
		}

		/// <summary>
		/// A failed restore of the revision by the task is put back to be restored; the task's
		/// worker takes it up again.
		/// </summary>
		public void TryAgain(int taskId, Guid revisionGuid)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE RestoredRevisions SET RestoreStatus = @restoring, RestoreStartedUtc = NULL " +
				"WHERE TaskId = @task AND Guid = @guid AND RestoreStatus = @failed", connection))
			{
				command.Parameters.AddWithValue("@restoring", (int)RestoredRevisionStatus.Restoring);
				command.Parameters.AddWithValue("@task", taskId);
				command.Parameters.AddWithValue("@guid", revisionGuid.ToString());
				command.Parameters.AddWithValue("@failed", (int)RestoredRevisionStatus.Failed);
				// Only a row that is still Failed changes. When none does, for instance because
				// the row was already put back, the caller gets a KnownException rather than a
				// silent success.
				if (command.ExecuteNonQuery() == 0)
					throw new KnownException(string.Format("Restore task {0} has no failed restore of revision {1}.", taskId, revisionGuid));
			}
		}

		/// <summary>
		/// The row of the task's restore of the revision, now Restoring (a new one, or the one that
		/// Try again put back); answers its Id.
		/// </summary>
		public int StartRestore(int taskId, int sqlServerId, RestoredRevision revision)
		{
			using (var connection = _Storage.OpenConnection())
			{
				// A task restores a revision into one row only: an existing row, whether left
				// Failed, put back by TryAgain or still Restoring, is reused with a fresh start
				// time and an emptied log.
				using (var find = new SqliteCommand("SELECT Id FROM RestoredRevisions WHERE TaskId = @task AND Guid = @guid", connection))
				{
					find.Parameters.AddWithValue("@task", taskId);
					find.Parameters.AddWithValue("@guid", revision.Guid.ToString());
					var id = find.ExecuteScalar();
					if (id != null)
					{
						using (var update = new SqliteCommand("UPDATE RestoredRevisions SET RestoreStatus = @restoring, RestoreStartedUtc = @now, RestoreLog = NULL WHERE Id = @id", connection))
						{
							update.Parameters.AddWithValue("@restoring", (int)RestoredRevisionStatus.Restoring);
							update.Parameters.AddWithValue("@now", DateTime.UtcNow.Ticks);
							update.Parameters.AddWithValue("@id", Convert.ToInt32(id));
							update.ExecuteNonQuery();
						}
						return Convert.ToInt32(id);
					}
				}
				// There is no row yet, so one is inserted already Restoring. The batched SELECT
				// last_insert_rowid() runs on the same connection right after the INSERT, so it
				// yields the new row's Id.
				using (var insert = new SqliteCommand("INSERT INTO RestoredRevisions (TaskId, SqlServerId, Guid, FileName, TargetDbName, BackupType, StorageType, " +
					"BackupStartedUtc, RestoreStartedUtc, RevisionSize, RestoreStatus) VALUES (@task, @server, @guid, @file, @db, @type, @storage, @backupStarted, @now, @size, @restoring); " +
					"SELECT last_insert_rowid();", connection))
				{
					insert.Parameters.AddWithValue("@task", taskId);
					insert.Parameters.AddWithValue("@server", sqlServerId);
					insert.Parameters.AddWithValue("@guid", revision.Guid.ToString());
					insert.Parameters.AddWithValue("@file", revision.Filename);
					insert.Parameters.AddWithValue("@db", revision.TargetDbName);
					insert.Parameters.AddWithValue("@type", (int)revision.BackupType);
					insert.Parameters.AddWithValue("@storage", (int)revision.StorageType);
					insert.Parameters.AddWithValue("@backupStarted", revision.BackupStartedUtc.Ticks);
					insert.Parameters.AddWithValue("@now", DateTime.UtcNow.Ticks);
					insert.Parameters.AddWithValue("@size", revision.RevisionSize);
					insert.Parameters.AddWithValue("@restoring", (int)RestoredRevisionStatus.Restoring);
					return Convert.ToInt32(insert.ExecuteScalar());
				}
			}
		}

		/// <summary>
		/// Closes what StartRestore opened; id is the value it returned. RestoreStartedUtc is kept,
		/// and the log fills the one StartRestore emptied. Any status other than Restoring makes
		/// GetLogs report the log as complete.
		/// </summary>
		public void FinishRestore(int id, RestoredRevisionStatus status, string log)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("UPDATE RestoredRevisions SET RestoreStatus = @status, RestoreLog = @log WHERE Id = @id", connection))
			{
				command.Parameters.AddWithValue("@status", (int)status);
				command.Parameters.AddWithValue("@log", log);
				command.Parameters.AddWithValue("@id", id);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The restore logs of the revision written by the given restore tasks; a log is complete
		/// once its restore no longer runs.
		/// </summary>
		public RestoringLogInfo[] GetLogs(Guid revisionGuid, int[] taskIds)
		{
			var list = new List<RestoringLogInfo>();
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT TaskId, RestoreLog, RestoreStatus FROM RestoredRevisions WHERE Guid = @guid ORDER BY Id", connection))
			{
				// All rows of the revision are read in Id order, so older restores come first, and
				// tasks are filtered in memory. taskIds must not be null, since Array.IndexOf
				// throws on null; an empty array gives an empty result.
				command.Parameters.AddWithValue("@guid", revisionGuid.ToString());
				using (var reader = command.ExecuteReader())
					while (reader.Read())
						if (Array.IndexOf(taskIds, reader.GetInt32(0)) >= 0)
							list.Add(new RestoringLogInfo
							{
								TaskId = reader.GetInt32(0),
								Log = reader.IsDBNull(1) ? null : reader.GetString(1),
								Completed = reader.GetInt32(2) != (int)RestoredRevisionStatus.Restoring
							});
			}
			return list.ToArray();
		}

		/// <summary>
		/// Maps a single backup type to its flag so Get can test it against the requested
		/// combination. Anything other than Full, Differential or TransactionLog gets None, which
		/// no mask matches.
		/// </summary>
		private static RevBackupTypeFlags ToFlag(RevBackupType type)
		{
			switch (type)
			{
				case RevBackupType.Full:
					return RevBackupTypeFlags.Full;
				case RevBackupType.Differential:
					return RevBackupTypeFlags.Differential;
				case RevBackupType.TransactionLog:
					return RevBackupTypeFlags.TransactionLog;
				default:
					return RevBackupTypeFlags.None;
			}
		}
	}
}
