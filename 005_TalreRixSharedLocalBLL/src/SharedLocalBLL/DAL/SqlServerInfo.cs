using System;
using System.Data.SqlClient;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A registered SQL Server: the agent's id for it, its name (host\instance[,port]), the name
	/// shown in the tree, and how to log in.
	/// </summary>
	[Serializable]
	public class SqlServerInfo
	{
		public int Id;

		public string Name;

		public bool WinAuth;

		public string Login;

		public string Password;

		/// <summary>
		/// The logins last used with this server; null when none were kept.
		/// </summary>
		public ServerLoginInfo ServerLoginsInfo;

		/// <summary>
		/// The index of the login among the logins used last (case-insensitive), or -1.
		/// </summary>
		public int FindLogin(string login)
		{
			if (ServerLoginsInfo == null || ServerLoginsInfo.LastLogins == null)
				return -1;
			for (int i = 0; i < ServerLoginsInfo.LastLogins.Length; i++)
				if (string.Equals(ServerLoginsInfo.LastLogins[i].Login, login, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		private string _DisplayName;

		/// <summary>
		/// The name shown in the tree; the server's own name while none is given.
		/// </summary>
		public string DisplayName
		{
			get { return string.IsNullOrEmpty(_DisplayName) ? Name : _DisplayName; }
			set { _DisplayName = value; }
		}

		/// <summary>
		/// The name the server is registered under (host\instance[,port]), which tells it apart.
		/// </summary>
		public string InstanceName
		{
			get { return Name; }
		}

		public string GetConnectionString()
		{
			var builder = new SqlConnectionStringBuilder
			{
				DataSource = Name,
				InitialCatalog = "master",
				IntegratedSecurity = WinAuth,
				Encrypt = false
			};
			if (!WinAuth)
			{
				builder.UserID = Login ?? string.Empty;
				builder.Password = Password ?? string.Empty;
			}
			return builder.ConnectionString;
		}

		/// <summary>
		/// The server's login as connection settings; a login is given only for SQL Server
		/// authentication.
		/// </summary>
		public ConnectionSettings GetConnectionSettings(bool useMasterDatabase)
		{
			return new ConnectionSettings
			{
				Instance = Name,
				Database = useMasterDatabase ? "master" : null,
				OwnAuth = WinAuth,
				Login = WinAuth ? null : Login,
				Password = WinAuth ? null : Password
			};
		}
	}
}
