using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database the agent backs up, and the schedule group it belongs to.
	/// </summary>
	[Serializable]
	public class DatabaseToScheduleInfo
	{
		public int DatabaseId;
		public string DatabaseName;
		public int ScheduleGroupId;
	}
}
