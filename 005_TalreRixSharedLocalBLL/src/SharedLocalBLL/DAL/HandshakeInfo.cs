using System;
using TalreRix.AgentBLL;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// What the agent tells a connecting client about itself.
	/// </summary>
	[Serializable]
	public class HandshakeInfo
	{
		public string Version;

		public ServiceAccessMode AccessMode;

		/// <summary>
		/// The agent's own id; empty while it runs in safe mode.
		/// </summary>
		public Guid AgentId;

		/// <summary>
		/// The account the agent is activated under; 0 until it is activated (and in safe mode).
		/// </summary>
		public int AccountId;

		/// <summary>
		/// The account's state (its plan and cloud storage); that of an unknown account until the
		/// agent is activated, null in safe mode.
		/// </summary>
		public Features.AccountStateInfo Account;
	}
}
