using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How to reach a database of a SQL Server: with the caller's own Windows account
	/// (OwnAuth), or with the SQL login given.
	/// </summary>
	[Serializable]
	public class ConnectionSettings
	{
		public string Instance;

		public string Database;

		public bool OwnAuth;

		public string Login;

		public string Password;
	}
}
