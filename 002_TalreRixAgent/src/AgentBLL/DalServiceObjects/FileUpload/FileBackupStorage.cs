/*
 * Keeps the single file backup job as the row with Id 1, plus a record of each uploaded file's
 * size and modification time keyed by full name. GetTask and SaveTask read and write that row, and
 * SetLastScan stamps its scan time. GetUploaded returns the upload records so they can be compared
 * with the files on disk, and SaveUploaded records each new upload. Dates are stored as tick
 * counts and read back as UTC.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using TalreRix.AgentBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.AgentBLL.DalServiceObjects.FileUpload
{
	/// <summary>
	/// The file backup job and the newest version of each file it has uploaded, kept in the
	/// files-upload storage (tables FileSetTask, UploadedFiles).
	/// </summary>
	public class FileBackupStorage
	{
		/// <summary>
		/// A file as it was when it was uploaded.
		/// </summary>
		public class UploadedFile
		{
			public long Size;
			public DateTime LastModifiedUtc;
		}

		private readonly SqliteStorage _Storage;

		public FileBackupStorage(SqliteStorage storage)
		{
			_Storage = storage;
		}

		/// <summary>
		/// Null while no job is configured.
		/// </summary>
		public FileSetTask GetTask(out DateTime lastScanUtc)
		{
			// Set before the query so the out value is defined even when no job row exists.
			lastScanUtc = DateTime.MinValue;
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT Template, RescanPeriod, RescanPeriodType, Compress, Passphrase, ExpireAfterDays, LastScanUtc FROM FileSetTask WHERE Id = 1", connection))
			using (var reader = command.ExecuteReader())
			{
				if (!reader.Read())
					return null;
				// A stored 0, as SaveTask writes it, reads back as DateTime.MinValue.
				lastScanUtc = new DateTime(reader.GetInt64(6), DateTimeKind.Utc);
				return new FileSetTask
				{
					Template = reader.GetString(0),
					RescanPeriod = reader.GetInt32(1),
					RescanPeriodType = (PeriodType)reader.GetInt32(2),
					Compress = reader.GetInt32(3) != 0,
					Passphrase = reader.IsDBNull(4) ? null : reader.GetString(4),
					ExpireAfterDays = reader.GetInt32(5)
				};
			}
		}

		/// <summary>
		/// The job is kept as never scanned, so it is scanned at once.
		/// </summary>
		public void SaveTask(FileSetTask task)
		{
			// Always writes Id 1, the row GetTask reads, stores Compress as 1 or 0, and resets
			// LastScanUtc to 0 ticks.
			Execute("INSERT OR REPLACE INTO FileSetTask (Id, Template, RescanPeriod, RescanPeriodType, Compress, Passphrase, ExpireAfterDays, LastScanUtc) " +
				"VALUES (1, @template, @period, @type, @compress, @passphrase, @expire, 0)",
				"@template", task.Template, "@period", task.RescanPeriod, "@type", (int)task.RescanPeriodType, "@compress", task.Compress ? 1 : 0,
				"@passphrase", task.Passphrase, "@expire", task.ExpireAfterDays);
		}

		public void DeleteTask()
		{
			Execute("DELETE FROM FileSetTask");
		}

		public void SetLastScan(DateTime utc)
		{
			// Has no WHERE clause, so it stamps every row of FileSetTask and changes nothing while
			// no job is saved.
			Execute("UPDATE FileSetTask SET LastScanUtc = @date", "@date", utc.Ticks);
		}

		public Dictionary<string, UploadedFile> GetUploaded()
		{
			// Names are matched ignoring case; if two stored names differ only in case, the later
			// row read wins.
			var files = new Dictionary<string, UploadedFile>(StringComparer.OrdinalIgnoreCase);
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand("SELECT FullName, Size, LastModifiedUtc FROM UploadedFiles", connection))
			using (var reader = command.ExecuteReader())
				while (reader.Read())
					files[reader.GetString(0)] = new UploadedFile { Size = reader.GetInt64(1), LastModifiedUtc = new DateTime(reader.GetInt64(2), DateTimeKind.Utc) };
			return files;
		}

		public void SaveUploaded(string fullName, long size, DateTime lastModifiedUtc, string blobId)
		{
			// UploadedUtc is the current UTC time when the record is written; BlobId is stored but
			// GetUploaded does not read it back.
			Execute("INSERT OR REPLACE INTO UploadedFiles (FullName, Size, LastModifiedUtc, BlobId, UploadedUtc) VALUES (@name, @size, @modified, @blob, @uploaded)",
				"@name", fullName, "@size", size, "@modified", lastModifiedUtc.Ticks, "@blob", blobId, "@uploaded", DateTime.UtcNow.Ticks);
		}

		public void ClearUploaded()
		{
			Execute("DELETE FROM UploadedFiles");
		}

		private void Execute(string text, params object[] parameters)
		{
			using (var connection = _Storage.OpenConnection())
			using (var command = new SqliteCommand(text, connection))
			{
				for (int i = 0; i < parameters.Length; i += 2)
					command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
				command.ExecuteNonQuery();
			}
		}
	}
}
