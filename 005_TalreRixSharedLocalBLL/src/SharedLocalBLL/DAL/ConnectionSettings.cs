using System;
using System.Data.SqlClient;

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

		/// <summary>
		/// Windows authentication with OwnAuth, else the login and password.
		/// </summary>
		public string GetSqlConnectionString(string database)
		{
			var builder = new SqlConnectionStringBuilder { DataSource = Instance, InitialCatalog = database, IntegratedSecurity = OwnAuth, Encrypt = false };
			if (!OwnAuth)
			{
				builder.UserID = Login ?? string.Empty;
				builder.Password = Password ?? string.Empty;
			}
			return builder.ConnectionString;
		}
	}
}
