using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.SharedTypes
{
	/// <summary>
	/// The values of TransNotificationSettings.Status, as numbers.
	/// </summary>
	public static class ServiceCurrentState
	{
		public const int Stopped = (int)TransNotificationSettings.StatusValue.Inactive;

		public const int Running = (int)TransNotificationSettings.StatusValue.Active;
	}
}
