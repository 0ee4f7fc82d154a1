using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A scheduled restore task of a SQL Server as the dashboard lists it: the task, its next run
	/// and how its last run ended.
	/// </summary>
	[Serializable]
	public class ScheduledRestoreTaskWithDetails
	{
		public ScheduledRestoreTask Task;

		public DateTime NextRunUtc;

		public DateTime LastRunUtc;

		/// <summary>
		/// What the last run did (how many revisions it queued, or why it failed); empty before it.
		/// </summary>
		public string LastRunMessage = string.Empty;
	}
}
