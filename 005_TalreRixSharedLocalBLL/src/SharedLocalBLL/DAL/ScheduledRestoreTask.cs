using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A scheduled restore task. Its members come with the scheduled restore job.
	/// </summary>
	[Serializable]
	public class ScheduledRestoreTask
	{
	}
}
