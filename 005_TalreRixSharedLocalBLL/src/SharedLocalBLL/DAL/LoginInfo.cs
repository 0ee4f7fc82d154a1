using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A SQL login used with a server; a list shows its name.
	/// </summary>
	[Serializable]
	public class LoginInfo
	{
		public string Login;

		public string Password;

		/// <summary>
		/// The password is kept with the login.
		/// </summary>
		public bool SavePassword;

		public override string ToString()
		{
			return Login;
		}
	}
}
