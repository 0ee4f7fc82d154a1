namespace TalreRix.GuiTool.UiHelpers.RestoreWizard
{
	/// <summary>
	/// The folders a SQL Server puts new data and log files in.
	/// </summary>
	public class SqlServerDataFolders
	{
		public string Data;

		public string Log;

		public SqlServerDataFolders Clone()
		{
			return new SqlServerDataFolders { Data = Data, Log = Log };
		}
	}
}
