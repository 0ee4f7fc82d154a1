using System.IO;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.Uploading
{
	/// <summary>
	/// Puts revision files on an upload location and removes them from it. The account's cloud
	/// storage is location id 0, or a SqlCloud location of the UploadLocations table.
	/// </summary>
	public abstract class RevisionUploader
	{
		public const int CloudLocationId = 0;

		public static RevisionUploader Create(SettingsStorage storage, int locationId)
		{
			if (locationId == CloudLocationId)
				return new CloudUploader(storage.Configuration);
			UploadLocationInfo location = storage.UploadLocations.Get(locationId);
			if (location == null)
				throw new KnownException(string.Format("Upload location {0} does not exist.", locationId));
			return Create(location);
		}

		public static RevisionUploader Create(UploadLocationInfo location)
		{
			switch (location.Type)
			{
				case UploadStorageType.Ftp:
					return new FtpUploader(FtpUploadStorage.FromXml(location.XmlParameters));
				case UploadStorageType.SqlCloud:
					return new CloudUploader(SettingsStorage.Inst.Configuration);
			}
			throw new KnownException(string.Format("Uploads to a location of type {0} are not supported.", location.Type));
		}

		/// <summary>
		/// Throws, with the location's message, when the location cannot take files.
		/// </summary>
		public abstract void Test();

		public abstract void Upload(QueuedUpload upload);

		public abstract void Delete(QueuedUpload upload);

		/// <summary>
		/// The name of the revision's copy on the location: later backups may be added to the
		/// same file, so each copy is named after its revision too (name_revision.ext).
		/// </summary>
		protected static string RemoteName(QueuedUpload upload)
		{
			return Path.GetFileNameWithoutExtension(upload.FileName) + "_" + upload.RevisionGuid.ToString("N") + Path.GetExtension(upload.FileName);
		}
	}
}
