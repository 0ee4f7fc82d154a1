using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// What the agent keeps about a database of a SQL Server: its backup settings, and the
	/// scheduled restore task that restores into it.
	/// </summary>
	[Serializable]
	public class DatabaseItemInfo
	{
		public string Name;

		/// <summary>
		/// Null when the database is not backed up.
		/// </summary>
		public DatabaseToScheduleInfo BackedUpDb;

		/// <summary>
		/// 0 when no restore task restores into the database.
		/// </summary>
		public int RestoringTaskId;

		public string GetName()
		{
			return BackedUpDb != null ? BackedUpDb.DatabaseName : Name;
		}
	}
}
