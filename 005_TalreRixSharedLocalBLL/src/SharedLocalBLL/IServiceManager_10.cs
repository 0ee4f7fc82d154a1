using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// What the agent answers on its Remoting channel.
	/// </summary>
	public interface IServiceManager_10
	{
		/// <summary>
		/// Answers in every access mode; outside Normal, Error holds the safe-mode message.
		/// </summary>
		ServiceQueryResult<HandshakeInfo> Handshake();

		/// <summary>
		/// Value is null when the option has never been set.
		/// </summary>
		ServiceQueryResult<string> GetOption(int configurationItemId);

		ServiceQueryResult SetOption(int configurationItemId, string value);

		/// <summary>
		/// Stores the connection settings; the agent opens its channel with them at its next start.
		/// </summary>
		ServiceQueryResult SetConfigSettings(AgentConfigSettings settings);

		/// <summary>
		/// Registers the SQL Server with the agent; Value is the id the agent gives it.
		/// </summary>
		ServiceQueryResult<int> AddSqlServerInfo(SqlServerInfo info);

		/// <summary>
		/// Stores the display name and login of the registered server with info.Id.
		/// </summary>
		ServiceQueryResult UpdateSqlServerInfo(SqlServerInfo info);

		/// <summary>
		/// Forgets the registered server with that id.
		/// </summary>
		ServiceQueryResult DeleteSqlServerInfo(int sqlServerId);

		/// <summary>
		/// The backup schedules of the registered server with that name; empty when it has none.
		/// </summary>
		ServiceQueryResult<ScheduleGroup[]> GetSchedules(string sqlServerName);

		/// <summary>
		/// Whether the agent, logging into the registered server as it does for its work, is a
		/// sysadmin there. A refused login answers in Error ("Login failed for user ...").
		/// </summary>
		ServiceQueryResult<bool> IsServiceHasSaPermission(string sqlServerName);

		/// <summary>
		/// The account the agent's service runs under.
		/// </summary>
		ServiceQueryResult<string> GetAgentServiceUserName(string sqlServerName);

		/// <summary>
		/// The databases of the registered server that the agent keeps records of.
		/// </summary>
		ServiceQueryResult<DatabaseItemInfo[]> GetDatabasesForSqlServer(int sqlServerId);
	}
}
