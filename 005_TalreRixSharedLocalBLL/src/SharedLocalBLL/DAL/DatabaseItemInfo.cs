using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database of a registered SQL Server that the agent keeps a record of (a restore into it).
	/// </summary>
	[Serializable]
	public class DatabaseItemInfo
	{
		public int SqlServerId;

		public string Name;

		public int RestoringTaskId;

		public string GetName()
		{
			return Name;
		}
	}
}
