using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Scheduled backup tasks of a SQL Server that share their databases.
	/// </summary>
	[Serializable]
	public class ScheduleGroup
	{
		public string[] Databases;
	}
}
