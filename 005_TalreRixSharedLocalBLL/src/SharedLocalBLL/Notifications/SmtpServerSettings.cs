using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.SharedLocalBLL.Notifications
{
	/// <summary>
	/// The SMTP server the agent sends its notifications through, kept as XML in
	/// TransEmailSettings.SmtpSettings.
	/// </summary>
	public class SmtpServerSettings
	{
		public string DisplayName;

		public string FromEmail;

		public string Host;

		/// <summary>
		/// 0 or less: the SMTP default, 25.
		/// </summary>
		public int Port;

		public bool UseSsl;

		public bool AuthenticationRequired;

		public string Login;

		public string Password;

		public string ToXml()
		{
			return XmlText.ToXml(this);
		}

		public static SmtpServerSettings LoadFromXml(string xml)
		{
			return XmlText.FromXml<SmtpServerSettings>(xml);
		}
	}
}
