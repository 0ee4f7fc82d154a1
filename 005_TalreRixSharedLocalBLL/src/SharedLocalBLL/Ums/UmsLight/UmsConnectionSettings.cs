/*
 * Holds the service address, component id and credentials a client needs to call the
 * user-management service. Create is the only way to set the values, so an instance does not
 * change once it is built.
 */
using System;

namespace TalreRix.SharedLocalBLL.Ums.UmsLight
{
	/// <summary>
	/// Where and as whom a client calls the user-management service.
	/// </summary>
	public class UmsConnectionSettings
	{
		public string ServiceUrl { get; private set; }
		public Guid ComponentId { get; private set; }
		public string Login { get; private set; }
		public string Password { get; private set; }
		public string EncryptionPassword { get; private set; }

		/// <summary>
		/// No argument is checked; a null is stored as given.
		/// </summary>
		public static UmsConnectionSettings Create(string serviceUrl, Guid componentId, string login, string password, string encryptionPassword)
		{
			return new UmsConnectionSettings
			{
				ServiceUrl = serviceUrl,
				ComponentId = componentId,
				Login = login,
				Password = password,
				EncryptionPassword = encryptionPassword
			};
		}
	}
}
