using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database's state on its SQL Server (sys.databases.state).
	/// </summary>
	[Serializable]
	public enum DatabaseState
	{
		Normal = 0,
		Restoring = 1
	}
}
