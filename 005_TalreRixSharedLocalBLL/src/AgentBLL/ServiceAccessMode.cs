using System;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// What the agent lets its callers do: everything, or (in the safe modes) nothing but the
	/// handshake, each other call answering the safe-mode message.
	/// </summary>
	[Serializable]
	public enum ServiceAccessMode
	{
		Normal,
		SafeMode,
		SafeNoConnections
	}
}
