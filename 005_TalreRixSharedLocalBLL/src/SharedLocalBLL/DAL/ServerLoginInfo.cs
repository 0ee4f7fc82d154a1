using System;
using System.Collections.Generic;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The logins last used with a SQL Server, most recent first, and whether Windows
	/// authentication was used.
	/// </summary>
	[Serializable]
	public class ServerLoginInfo
	{
		public bool OwnAuth;

		public List<ServerLogin> LastLogins;
	}
}
