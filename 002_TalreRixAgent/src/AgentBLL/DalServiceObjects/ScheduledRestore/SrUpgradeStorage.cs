namespace TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore
{
	/// <summary>
	/// The scheduled-restore settings storage's scripts. Its tables come with the jobs that use them; until then each
	/// step only raises the version.
	/// </summary>
	public class SrUpgradeStorage : IUpgradeStorage
	{
		public string GetScript(int version)
		{
			switch (version)
			{
				case 6:
					// scheduled restore: the tasks (ScheduledRestoreTask as XML) and the revisions each has queued
					return "CREATE TABLE ScheduledRestoreTasks (Id INTEGER PRIMARY KEY AUTOINCREMENT, SqlServerId INTEGER NOT NULL, Xml TEXT NOT NULL, " +
						"NextRunUtc INTEGER NOT NULL DEFAULT 0, LastRunUtc INTEGER NOT NULL DEFAULT 0, LastRunMessage TEXT);" +
						"CREATE TABLE ScheduledRestoreRevisions (TaskId INTEGER NOT NULL, RevisionGuid TEXT NOT NULL);";
			}
			return null;
		}
	}
}
