using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How the agent sends its notification e-mails: DeliveryMode is a NotificationDeliveryMode,
	/// SmtpSettings the XML of SmtpServerSettings (SMTP mode only).
	/// </summary>
	[Serializable]
	public class TransEmailSettings
	{
		public int DeliveryMode;

		public string SmtpSettings;

		public string DefaultEmailList;

		public bool IsEqualsTo(TransEmailSettings other)
		{
			return other != null && DeliveryMode == other.DeliveryMode && SmtpSettings == other.SmtpSettings &&
				DefaultEmailList == other.DefaultEmailList;
		}
	}
}
