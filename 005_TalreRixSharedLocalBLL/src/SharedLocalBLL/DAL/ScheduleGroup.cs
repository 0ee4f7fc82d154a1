using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// Scheduled backup tasks of a SQL Server that share their databases: one ScheduleInfo a
	/// backup type (full, differential, log), all with the group's settings.
	/// </summary>
	[Serializable]
	public class ScheduleGroup
	{
		/// <summary>
		/// 0 until the agent keeps the group.
		/// </summary>
		public int Id;

		public string SqlServerName;

		public bool Enabled = true;

		public DatabaseToScheduleInfo[] Databases = new DatabaseToScheduleInfo[0];

		public ScheduleInfo[] Schedules = new ScheduleInfo[0];

		/// <summary>
		/// The earliest next run of its enabled schedules; DateTime.MinValue when none runs.
		/// </summary>
		public DateTime GetNextRunUtc()
		{
			var next = DateTime.MinValue;
			foreach (var schedule in Schedules)
				if (schedule.Enabled && schedule.NextRunUtc != DateTime.MinValue && (next == DateTime.MinValue || schedule.NextRunUtc < next))
					next = schedule.NextRunUtc;
			return next;
		}
	}
}
