/*
 * Gives the agent one shared event log instance, Inst, for the Application log.
 */
namespace TalreRix.AgentBLL.EventLogs
{
	public class AgentEventLog : BaseEventLog
	{
		public static readonly AgentEventLog Inst = new AgentEventLog();

		private AgentEventLog()
			: base("SQL Cloud Backup Agent", "Application")
		{
		}
	}
}
