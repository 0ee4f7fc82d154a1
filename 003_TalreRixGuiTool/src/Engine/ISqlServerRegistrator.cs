using TalreRix.GuiTool.SqlServerInteroperating;

namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Functionality required to connect to a sql server with remote account
	/// </summary>
	internal interface ISqlServerRegistrator
	{
		/// <summary>
		/// Results of connecting to a SQL Server: the agent, the connection outcome and SpSet
		/// details.
		/// </summary>
		AgentWrapper AgentWrapper { get; }

		AgentConnectionResult ConnectionResult { get; }

		SpSetProperties SpSetInfo { get; }
	}
}
