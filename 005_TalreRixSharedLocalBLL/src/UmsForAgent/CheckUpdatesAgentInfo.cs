namespace UmsForAgent
{
	/// <summary>
	/// What a caller tells the update service about itself; schedule counts of -1 mean the call
	/// does not come from an agent.
	/// </summary>
	public class CheckUpdatesAgentInfo
	{
		public string Version { get; set; }
		public int SchedulesCount { get; set; }
		public int ActiveSchedulesCount { get; set; }
	}
}
