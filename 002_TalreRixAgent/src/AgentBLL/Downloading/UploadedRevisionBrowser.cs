using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.StorageSharedTypes;

namespace TalreRix.AgentBLL.Downloading
{
	/// <summary>
	/// The revisions uploaded to a location, as the download and restore wizards browse them: the
	/// account's cloud storage (every agent's uploads there), or an FTP location, whose copies are
	/// read for their database and revision (the file's header). A database's Id is its place in
	/// the location's listing.
	/// </summary>
	public class UploadedRevisionBrowser
	{
		/// <summary>
		/// The cloud storage, as a download task names it.
		/// </summary>
		public const int CloudLocationId = -1;

		private readonly SettingsStorage _Storage;
		private readonly int _LocationId;

		public UploadedRevisionBrowser(SettingsStorage storage, int locationId)
		{
			_Storage = storage;
			_LocationId = locationId;
		}

		private class Entry
		{
			public CloudDatabaseInfo Database;
			public CloudRevisionInfo Revision;
		}

		public UmsSqlServerInfo[] GetSqlServers()
		{
			return ListAll().Select(x => x.Database).Distinct().GroupBy(x => x.SqlServerName, StringComparer.OrdinalIgnoreCase)
				.Select(x => new UmsSqlServerInfo { Name = x.Key, AgentId = x.First().AgentId, Databases = x.ToArray() }).ToArray();
		}

		/// <summary>
		/// The database's revisions made between the dates and of the filter's types, newest first;
		/// at most revCount of them where it is positive.
		/// </summary>
		public CloudRevisionInfo[] GetRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
		{
			var revisions = ListAll().Where(x => x.Database.Id == databaseId).Select(x => x.Revision)
				.Where(x => x.DateCreatedUtc >= dtStart && x.DateCreatedUtc <= dtEnd && (ToFilter(x.BackupType) & backupTypeFilter) != 0)
				.OrderByDescending(x => x.DateCreatedUtc);
			return (revCount > 0 ? revisions.Take(revCount) : revisions).ToArray();
		}

		/// <summary>
		/// passphraseHash: Base64 of the passphrase's hash; empty for no passphrase.
		/// </summary>
		public bool ValidatePassphrase(Guid revisionId, string passphraseHash)
		{
			var revision = Find(revisionId);
			if (string.IsNullOrEmpty(passphraseHash))
				passphraseHash = Convert.ToBase64String(StorageInfo.GetHashOfPassphrase(string.Empty));
			return revision.PassphraseHash == passphraseHash;
		}

		public bool HasRevision(Guid revisionId)
		{
			return ListAll().Any(x => x.Revision.RevisionGuid == revisionId);
		}

		private CloudRevisionInfo Find(Guid revisionId)
		{
			var entry = ListAll().FirstOrDefault(x => x.Revision.RevisionGuid == revisionId);
			if (entry == null)
				throw new KnownException(string.Format("The storage holds no revision {0}.", revisionId));
			return entry.Revision;
		}

		private static BackupTypeFilter ToFilter(RevBackupType type)
		{
			switch (type)
			{
				case RevBackupType.Full: return BackupTypeFilter.Full;
				case RevBackupType.Differential: return BackupTypeFilter.Differential;
				case RevBackupType.TransactionLog: return BackupTypeFilter.TransactionLog;
				default: return BackupTypeFilter.None;
			}
		}

		private List<Entry> ListAll()
		{
			var entries = _LocationId == CloudLocationId ? ListCloud() : ListFtp();
			int id = 0;
			foreach (var database in entries.GroupBy(x => Tuple.Create(x.Database.AgentId, x.Database.SqlServerName.ToUpperInvariant(), x.Database.DatabaseName.ToUpperInvariant()))
				.OrderBy(x => x.Key.Item2).ThenBy(x => x.Key.Item3).ThenBy(x => x.Key.Item1))
			{
				var shared = database.First().Database;
				shared.Id = ++id;
				foreach (var entry in database)
					entry.Database = shared;
			}
			return entries;
		}

		/// <summary>
		/// Each line of the account's listing is a database (agent, server, database), and each line
		/// of a database's a revision (id, type, start ticks, passphrase hash, compressed, file, size).
		/// </summary>
		private List<Entry> ListCloud()
		{
			var cloud = Restoring.AgentTaskManagerEnv.CreateCloudDownloader();
			var entries = new List<Entry>();
			foreach (var line in cloud.ListDatabases())
			{
				var database = new CloudDatabaseInfo { AgentId = Guid.Parse(line[0]), SqlServerName = line[1], DatabaseName = line[2] };
				foreach (var revision in cloud.ListRevisions(database.AgentId, database.SqlServerName, database.DatabaseName))
					entries.Add(new Entry
					{
						Database = database,
						Revision = new CloudRevisionInfo
						{
							RevisionGuid = Guid.Parse(revision[0]),
							BackupType = (RevBackupType)int.Parse(revision[1], CultureInfo.InvariantCulture),
							DateCreatedUtc = new DateTime(long.Parse(revision[2], CultureInfo.InvariantCulture), DateTimeKind.Utc),
							PassphraseHash = revision[3],
							IsEncrypted = revision[3] != Convert.ToBase64String(StorageInfo.GetHashOfPassphrase(string.Empty)),
							LocationId = CloudLocationId,
							LocationType = UploadStorageType.SqlCloud,
							FileName = revision[revision.Length - 2],
							Size = long.Parse(revision[revision.Length - 1], CultureInfo.InvariantCulture)
						}
					});
			}
			return entries;
		}

		/// <summary>
		/// Each copy (name_revision.ext) is read into a temporary file for its header.
		/// </summary>
		private List<Entry> ListFtp()
		{
			var location = FtpDownloader.GetLocation(_Storage, _LocationId);
			var entries = new List<Entry>();
			foreach (var file in FtpDownloader.ListFiles(location))
			{
				string name = Path.GetFileNameWithoutExtension(file.Key);
				Guid revisionGuid;
				if (name.Length < 33 || name[name.Length - 33] != '_' || !Guid.TryParseExact(name.Substring(name.Length - 32), "N", out revisionGuid))
					continue;
				string temp = Path.Combine(Path.GetTempPath(), "talrerix-ftp-" + Guid.NewGuid().ToString("N"));
				try
				{
					using (var source = FtpDownloader.OpenRead(location, file.Key, 0))
					using (var target = File.Create(temp))
						source.CopyTo(target);
					var info = StorageFile.ReadInfo(temp);
					var revision = info.Revisions.FirstOrDefault(x => x.RevisionGuid == revisionGuid);
					if (revision == null)
						continue;
					var header = (StorageInfo)info.StorageInfo;
					entries.Add(new Entry
					{
						Database = new CloudDatabaseInfo { SqlServerName = header.Instance, DatabaseName = header.Database },
						Revision = new CloudRevisionInfo
						{
							RevisionGuid = revisionGuid,
							BackupType = revision.BackupType,
							DateCreatedUtc = revision.DateCreatedUtc,
							IsEncrypted = header.IsEncrypted,
							PassphraseHash = Convert.ToBase64String(header.IsEncrypted ? header.PassPhrase : StorageInfo.GetHashOfPassphrase(string.Empty)),
							LocationId = _LocationId,
							LocationType = UploadStorageType.Ftp,
							FileName = file.Key,
							Size = file.Value
						}
					});
				}
				finally
				{
					IoWorker.DeleteFile(temp);
				}
			}
			return entries;
		}
	}
}
