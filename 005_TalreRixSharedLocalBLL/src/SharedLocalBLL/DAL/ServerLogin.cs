using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A SQL login used with a server; a list shows its name.
	/// </summary>
	[Serializable]
	public class ServerLogin
	{
		public string Login;

		public string Password;

		public override string ToString()
		{
			return Login;
		}
	}
}
