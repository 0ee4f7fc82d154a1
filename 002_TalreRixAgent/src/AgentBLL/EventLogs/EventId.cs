namespace TalreRix.AgentBLL.EventLogs
{
	/// <summary>
	/// The event ids of the agent's event-log entries; each name carries its number.
	/// </summary>
	public enum EventId
	{
		Unknown = 0,
		Error_3_CreateCoreOtherError = 3,
		CryticalError_4_OpenRemotingChannel = 4,
		CryticalError_5_CreateCore = 5,
		CryticalError_100_UnhandledExceptionInService = 100,
		CryticalError_103_UpgradeDb = 103,
	}
}
