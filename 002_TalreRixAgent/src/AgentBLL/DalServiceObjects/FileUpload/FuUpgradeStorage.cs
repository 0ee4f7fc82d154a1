namespace TalreRix.AgentBLL.DalServiceObjects.FileUpload
{
	/// <summary>
	/// The files-upload settings storage's scripts. Its tables come with the jobs that use them; until then each
	/// step only raises the version. Version 5: the file backup job (one row) and the files it has uploaded (their
	/// newest versions; dates are UTC ticks).
	/// </summary>
	public class FuUpgradeStorage : IUpgradeStorage
	{
		public string GetScript(int version)
		{
			if (version == 5)
				return "CREATE TABLE FileSetTask (Id INTEGER PRIMARY KEY, Template TEXT NOT NULL, RescanPeriod INTEGER NOT NULL, " +
					"RescanPeriodType INTEGER NOT NULL, Compress INTEGER NOT NULL, Passphrase TEXT, ExpireAfterDays INTEGER NOT NULL, LastScanUtc INTEGER NOT NULL DEFAULT 0);" +
					"CREATE TABLE UploadedFiles (FullName TEXT PRIMARY KEY, Size INTEGER NOT NULL, LastModifiedUtc INTEGER NOT NULL, BlobId TEXT, UploadedUtc INTEGER NOT NULL);";
			return null;
		}
	}
}
