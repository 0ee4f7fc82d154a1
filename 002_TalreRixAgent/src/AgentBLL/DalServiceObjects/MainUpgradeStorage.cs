namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// The main storage's scripts: version 1 holds the configuration items and the revisions,
	/// version 64 what the dashboard reads (the revisions' backups, the errors, the restored
	/// revisions with their restore logs) and the upload locations, version 65 adds the registered SQL Servers, version 66 the revisions' upload locations, 67 their upload states' details and the backup schedule groups (the first commit's agent upgrades to 67). Dates are UTC ticks.
	/// </summary>
	public class MainUpgradeStorage : IUpgradeStorage
	{
		public string GetScript(int version)
		{
			switch (version)
			{
				case 1:
					return "CREATE TABLE Configuration (Id INTEGER PRIMARY KEY, Value TEXT);" +
						"CREATE TABLE Revisions (Id INTEGER PRIMARY KEY AUTOINCREMENT, Status TEXT NOT NULL);";
				case 64:
					return "ALTER TABLE Revisions ADD COLUMN Guid TEXT;" +
						"ALTER TABLE Revisions ADD COLUMN SqlServerId INTEGER;" +
						"ALTER TABLE Revisions ADD COLUMN DatabaseName TEXT;" +
						"ALTER TABLE Revisions ADD COLUMN FileName TEXT;" +
						"ALTER TABLE Revisions ADD COLUMN BackupType INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Revisions ADD COLUMN StorageType INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Revisions ADD COLUMN StartCreateUtc INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Revisions ADD COLUMN ValidationStatus INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Revisions ADD COLUMN BackupSize INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Revisions ADD COLUMN RevisionSize INTEGER NOT NULL DEFAULT 0;" +
						"CREATE TABLE Errors (Id INTEGER PRIMARY KEY AUTOINCREMENT, SqlServerId INTEGER NOT NULL, DatabaseName TEXT, " +
						"Severity INTEGER NOT NULL, Area TEXT, Message TEXT, DateUtc INTEGER NOT NULL, Dismissed INTEGER NOT NULL DEFAULT 0);" +
						"CREATE TABLE RestoredRevisions (Id INTEGER PRIMARY KEY AUTOINCREMENT, TaskId INTEGER NOT NULL, SqlServerId INTEGER NOT NULL, " +
						"Guid TEXT NOT NULL, FileName TEXT, TargetDbName TEXT, BackupType INTEGER NOT NULL, StorageType INTEGER NOT NULL, " +
						"BackupStartedUtc INTEGER NOT NULL, RestoreStartedUtc INTEGER, RevisionSize INTEGER NOT NULL DEFAULT 0, " +
						"SizeToDownload INTEGER NOT NULL DEFAULT 0, RestoreStatus INTEGER NOT NULL, DownloadStatus INTEGER NOT NULL DEFAULT 0, RestoreLog TEXT);" +
						"CREATE TABLE UploadLocations (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type INTEGER NOT NULL, XmlParameters TEXT);";
				case 65:
					return "CREATE TABLE SqlServers (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, DisplayName TEXT, " +
						"WinAuth INTEGER NOT NULL, Login TEXT, Password TEXT);";
				case 66:
					return "CREATE TABLE Rev2UploadLocations (Id INTEGER PRIMARY KEY AUTOINCREMENT, RevisionGuid TEXT NOT NULL, " +
						"LocationId INTEGER NOT NULL, UploadStatus INTEGER NOT NULL);";
				case 67:
					// upload: why an upload failed, the expiration period chosen for the copy, when it was uploaded
					return "ALTER TABLE Rev2UploadLocations ADD COLUMN Message TEXT;" +
						"ALTER TABLE Rev2UploadLocations ADD COLUMN ExpireInDays INTEGER NOT NULL DEFAULT 1;" +
						"ALTER TABLE Rev2UploadLocations ADD COLUMN ExpireLength INTEGER NOT NULL DEFAULT 0;" +
						"ALTER TABLE Rev2UploadLocations ADD COLUMN UploadedUtc INTEGER;" +
						// schedules: the backup schedule groups
						"CREATE TABLE ScheduleGroups (Id INTEGER PRIMARY KEY AUTOINCREMENT, SqlServerId INTEGER NOT NULL, Xml TEXT NOT NULL);";
			}
			return null;
		}
	}
}
