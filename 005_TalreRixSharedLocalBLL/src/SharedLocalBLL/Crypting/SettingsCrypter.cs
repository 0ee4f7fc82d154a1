using System;
using CloudBLL.BLL;

namespace TalreRix.SharedLocalBLL.Crypting
{
	/// <summary>
	/// Encrypts settings kept in files under a key of this user on this machine, so that another
	/// user's copy does not read.
	/// </summary>
	public class SettingsCrypter
	{
		private readonly string _Key = Environment.UserName + "@" + Environment.MachineName;

		public string EncryptValue(string value)
		{
			return Cryptography.Encrypt(value, _Key);
		}

		/// <summary>
		/// Throws for a text that this user's key did not encrypt.
		/// </summary>
		public string DecryptValue(string value)
		{
			return Cryptography.Decrypt(value, _Key);
		}
	}
}
