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
	/// account's cloud storage as the agent's account reads it, or an FTP location, whose copies are
	/// read for their database and revision (the file's header).
	/// </summary>
	public class UploadedRevisionBrowser : CloudRevisionBrowser
	{
		private readonly SettingsStorage _Storage;
		private readonly int _LocationId;

		public UploadedRevisionBrowser(SettingsStorage storage, int locationId)
			: base(Restoring.AgentTaskManagerEnv.CreateCloudDownloader)
		{
			_Storage = storage;
			// the uploads name the cloud 0, as the wizards' cloud browser passes it
			_LocationId = locationId == Uploading.RevisionUploader.CloudLocationId ? CloudLocationId : locationId;
		}

		protected override List<Entry> ListEntries()
		{
			return _LocationId == CloudLocationId ? base.ListEntries() : ListFtp();
		}

		/// <summary>
		/// Each copy (name_revision.ext) is read into a temporary file for its header and its
		/// record of the revision.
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
						},
						DataFiles = ReadDataFiles(revision)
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
