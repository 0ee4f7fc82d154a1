using TalreRix.AgentBLL.EventLogs;

namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// ErrorCode is CryticalError_103_UpgradeDb when a step failed, Unknown when the storage could
	/// not be read.
	/// </summary>
	public class SettingsStorageUpgradeResult
	{
		public string ErrorMessage;

		public EventId ErrorCode;

		/// <summary>
		/// True when at least one step ran.
		/// </summary>
		public bool WasProceeded;
	}
}
