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
	}
}
