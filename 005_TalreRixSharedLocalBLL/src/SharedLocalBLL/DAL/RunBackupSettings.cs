using System;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A backup the GUI asks the agent to run now: the registered server's database, the backup
	/// file (a name template; Overwrite replaces the file instead of adding the revision to it),
	/// the backup's kind and how the file stores it, and the upload locations its revision is
	/// queued for.
	/// </summary>
	[Serializable]
	public class RunBackupSettings
	{
		public string SqlServerName;
		public string DatabaseName;
		public string FileName;
		public bool Overwrite;
		public RevBackupType BackupType;
		public bool CopyOnly;
		public bool Compress;
		public bool Encrypt;
		public string Passphrase;
		public int[] UploadLocationIds;

		/// <summary>
		/// The upload locations with the expiration period of their copies; where given, the
		/// revision is queued for these instead of UploadLocationIds.
		/// </summary>
		public Schedule2UploadLocationInfo[] UploadLocations;
	}
}
