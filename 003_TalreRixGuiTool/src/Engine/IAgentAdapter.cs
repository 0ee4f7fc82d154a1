using System;
using TalreRix.GuiTool.SqlServerInteroperating;

namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Describes TalreRix operations with flow on the current engine host (at the moment it's always a server)
	/// </summary>
	public interface IAgentAdapter : IDisposable
	{
		/// <summary>
		/// Load preferences from the Agent
		/// </summary>
		ConfigSettingsResult GetConfigSettings();

		/// <summary>
		/// Start service
		/// </summary>
		ProcResult StartService();

		/// <summary>
		/// Stop service
		/// </summary>
		ProcResult StopService();

		/// <summary>
		/// Get current service status
		/// </summary>
		AgentStatusResult GetAgentStatus();

		/// <summary>
		/// Fetch the CLA activationKey from the agent's folder on the server to update loginTat. After that local Sql Agent registry can be updated
		/// </summary>
		ProcResult ReadKeyFile();
	}
}
