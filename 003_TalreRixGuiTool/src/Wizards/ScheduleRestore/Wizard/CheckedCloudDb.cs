namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Wizard
{
	/// <summary>
	/// A cloud database chosen for the scheduled restore; FullName is server\database.
	/// </summary>
	public class CheckedCloudDb
	{
		public int DatabaseId;
		public string DatabaseName;
		public string SqlServerName;
		public bool IsCurrentAgent;

		public CheckedCloudDb()
		{
		}

		public CheckedCloudDb(DbCheckState state)
		{
			DatabaseId = state.DatabaseId;
			DatabaseName = state.DatabaseName;
			SqlServerName = state.SqlServerName;
			IsCurrentAgent = state.IsCurrentAgent;
		}

		public string FullName
		{
			get { return SqlServerName + "\\" + DatabaseName; }
		}
	}
}
