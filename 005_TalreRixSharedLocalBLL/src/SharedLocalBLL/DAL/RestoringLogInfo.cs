using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The log a restore task has written so far while restoring one revision; Completed once
	/// the restore no longer runs.
	/// </summary>
	[Serializable]
	public class RestoringLogInfo
	{
		public int TaskId;
		public string Log;
		public bool Completed;
	}
}
