namespace TalreRix.AgentBLL
{
	/// <summary>
	/// The agent's access mode, which the channel's service checks before each call, and the
	/// message its callers get while the mode is not Normal.
	/// </summary>
	public static class ServiceManager
	{
		private static volatile ServiceAccessMode _AccessMode = ServiceAccessMode.SafeMode;
		private static volatile string _SafeModeErrorMessage = "The SQL Cloud Backup Agent service is running in safe mode and not fully operational.";

		public static ServiceAccessMode AccessMode
		{
			get { return _AccessMode; }
			set { _AccessMode = value; }
		}

		public static string SafeModeErrorMessage
		{
			get { return _SafeModeErrorMessage; }
			set { _SafeModeErrorMessage = value; }
		}
	}
}
