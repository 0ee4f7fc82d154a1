using TalreRix.SharedLocalBLL.Notifications;

namespace TalreRix.CommonUtils
{
	/// <summary>
	/// The values of TransEmailSettings.DeliveryMode, as numbers.
	/// </summary>
	public static class CloudStorageCommonDeliveryMode
	{
		public const int Server = (int)NotificationDeliveryMode.CloudBackupServer;

		public const int Smtp = (int)NotificationDeliveryMode.SmtpServer;
	}
}
