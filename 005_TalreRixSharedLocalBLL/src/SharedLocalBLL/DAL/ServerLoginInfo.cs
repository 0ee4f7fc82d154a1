using System;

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

		public LoginInfo[] LastLogins;

		/// <summary>
		/// Windows authentication, with no logins used yet.
		/// </summary>
		public static ServerLoginInfo createServerLoginInfo()
		{
			return new ServerLoginInfo { OwnAuth = true, LastLogins = new LoginInfo[0] };
		}

		/// <summary>
		/// The logins this console keeps for the server in the user's registry (Servers\name:
		/// OwnAuth, Login); null when it keeps none.
		/// </summary>
		public static ServerLoginInfo GetFromRegistry(string sqlServerName)
		{
			var worker = RegistryWorker.Instance;
			using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryWorker.UserKeyPath + @"\Servers\" + sqlServerName))
			{
				if (key == null)
					return null;
				return new ServerLoginInfo
				{
					OwnAuth = worker.GetBoolValue(key, "OwnAuth", true),
					LastLogins = new[] { new LoginInfo { Login = worker.GetStringValue(key, "Login", string.Empty) } }
				};
			}
		}
	}
}
