using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The dashboard's section of a server's scheduled restore tasks.
	/// </summary>
	[Serializable]
	public class RestoreSummarySectionContent
	{
		public ScheduledRestoreTaskWithDetails[] Tasks;
	}
}
