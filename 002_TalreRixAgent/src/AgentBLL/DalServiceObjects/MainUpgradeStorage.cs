namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// The main storage's scripts: version 1 holds the configuration items and the revisions,
	/// version 65 adds the registered SQL Servers.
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
				case 65:
					return "CREATE TABLE SqlServers (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL, DisplayName TEXT, " +
						"WinAuth INTEGER NOT NULL, Login TEXT, Password TEXT);";
			}
			return null;
		}
	}
}
