namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// The main storage's scripts: version 1 holds the configuration items and the revisions.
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
			}
			return null;
		}
	}
}
