namespace TalreRix.SharedLocalBLL.Notifications
{
	/// <summary>
	/// TransEmailSettings.DeliveryMode: through the vendor's notification service or an SMTP server.
	/// </summary>
	public enum NotificationDeliveryMode
	{
		CloudBackupServer = 0,
		SmtpServer = 1
	}
}
