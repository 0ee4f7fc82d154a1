namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Connection or service state shown for an agent. Active is documented as Idle and
	/// OnMaintanance as Testing. Values are fixed integers, so keep them stable.
	/// </summary>
	public enum AgentStatus
	{
		/// <summary>
		/// Connecting
		/// </summary>
		Connecting		= 0,
		/// <summary>
		/// Failed
		/// </summary>
		Failed			= 1,
		/// <summary>
		/// Not Installed
		/// </summary>
		NotInstalled	= 2,
		/// <summary>
		/// Stopped
		/// </summary>
		Stopped			= 3,
		/// <summary>
		/// Not Activated
		/// </summary>
		NotActivated	= 4,
		/// <summary>
		/// Idle
		/// </summary>
		Active			= 5,
		/// <summary>
		/// Starting
		/// </summary>
		Starting		= 6,
		/// <summary>
		/// Stopping
		/// </summary>
		Stopping		= 7,
		/// <summary>
		/// Testing
		/// </summary>
		OnMaintanance	= 8,
		/// <summary>
		/// Deactivated
		/// </summary>
		Deactivated		= 9,
		/// <summary>
		/// Blocked
		/// </summary>
		AccountIsBlocked = 10
	}
}
