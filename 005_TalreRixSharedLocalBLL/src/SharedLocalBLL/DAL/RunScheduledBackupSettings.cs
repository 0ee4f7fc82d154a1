using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A run of a schedule now: its settings, for some of its databases.
	/// </summary>
	[Serializable]
	public class RunScheduledBackupSettings
	{
		public ScheduleInfo Schedule;

		public DatabaseToScheduleInfo[] Databases;

		public bool ExecPreBackupScript;

		public bool StartNewBackupset;
	}
}
