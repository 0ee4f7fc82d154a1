using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RevRetrievingMode = CloudBLL.BLL.RevRetrievingMode;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// The revisions uploaded to the account's cloud storage (every agent's uploads there), as the
	/// download and restore wizards browse them: read as the agent's account, or without an agent
	/// as the account that a login and password sign in to. A database's Id is its place in the
	/// listing.
	/// </summary>
	public class CloudRevisionBrowser
	{
		/// <summary>
		/// The cloud storage, as a download task names it.
		/// </summary>
		public const int CloudLocationId = -1;

		private readonly Func<CloudDownloader> _Cloud;

		public CloudRevisionBrowser(Func<CloudDownloader> cloud)
		{
			_Cloud = cloud;
		}

		protected class Entry
		{
			public CloudDatabaseInfo Database;
			public CloudRevisionInfo Revision;
			/// <summary>
			/// The database files that the copy's record keeps, where the listing read the copy.
			/// </summary>
			public BackupFileInfo[] DataFiles;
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

		/// <summary>
		/// The database files that the revision's SQL Server backup holds, as the record of its copy
		/// keeps them (a cloud copy is downloaded into a temporary file for it); none where the record
		/// has none.
		/// </summary>
		public BackupFileInfo[] GetDataFiles(Guid revisionId)
		{
			var entry = FindEntry(revisionId);
			if (entry.DataFiles != null)
				return entry.DataFiles;
			var revision = entry.Revision;
			string temp = Path.Combine(Path.GetTempPath(), "talrerix-copy-" + Guid.NewGuid().ToString("N"));
			try
			{
				_Cloud().Download(DownloadTask.CreateSqlCloudTask(UploadStorageType.SqlCloud, entry.Database.AgentId, entry.Database.SqlServerName, entry.Database.DatabaseName,
					revisionId, revision.BackupType, revision.DateCreatedUtc, temp, RevRetrievingMode.OnlyCurrent), null, () => UniversalTaskStatus.Current);
				return ReadDataFiles(StorageFile.ReadInfo(temp).Revisions.FirstOrDefault(x => x.RevisionGuid == revisionId));
			}
			finally
			{
				IoWorker.DeleteFile(temp);
			}
		}

		/// <summary>
		/// The files that a copy's record of the revision keeps; none for no record.
		/// </summary>
		protected static BackupFileInfo[] ReadDataFiles(SmallRevInfo copy)
		{
			return copy != null && copy.DataFiles != null ? copy.DataFiles : new BackupFileInfo[0];
		}

		private CloudRevisionInfo Find(Guid revisionId)
		{
			return FindEntry(revisionId).Revision;
		}

		private Entry FindEntry(Guid revisionId)
		{
			var entry = ListAll().FirstOrDefault(x => x.Revision.RevisionGuid == revisionId);
			if (entry == null)
				throw new KnownException(string.Format("The storage holds no revision {0}.", revisionId));
			return entry;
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
			var entries = ListEntries();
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
		protected virtual List<Entry> ListEntries()
		{
			var cloud = _Cloud();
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
	}
}
