namespace TalreRix.GuiTool.Wizards.ScheduleRestore
{
	/// <summary>
	/// A cloud database checked or unchecked on the cloud page.
	/// </summary>
	public class DbCheckState
	{
		public int DatabaseId;
		public bool IsSelected;
		public bool IsCurrentAgent;
		public string SqlServerName;
		public string DatabaseName;
	}
}
