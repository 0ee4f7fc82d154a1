using System;
using System.Collections;
using System.Data.SqlClient;
using TalreRix.AgentBLL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.GuiTool.SqlServerInteroperating;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Makes the connection to an agent whose service runs, and reads its handshake: version and
    /// access mode decide the messages and the agent's state.
    /// </summary>
    public static class AgentConnector
    {
        /// <summary>
        /// An agent that does not answer throws the channel's WebException; the callers map it to
        /// AgentNotAccessible. The SQL connection and stored-procedure version are those the
        /// registration found; the handshake does not need them.
        /// </summary>
        public static AgentConnectionResult ConnectTo(IDictionary channelOptions, AgentWrapper agent,
            SqlConnection connection, ServiceState serviceState, SpSetVersion version)
        {
            var result = new AgentConnectionResult();
            agent.ErrorText = null;

            if (serviceState == ServiceState.NotInstalled)
            {
                agent.QueryExecutor = null;
                agent.Status = AgentStatus.NotInstalled;
                result.AddMessage(AgentConnectionMsgType.NeedInstallAgent);
                return result;
            }
            if (serviceState == ServiceState.NotRunning)
            {
                agent.QueryExecutor = null;
                agent.Status = AgentStatus.Stopped;
                result.AddMessage(AgentConnectionMsgType.AgentIsStopped);
                return result;
            }

            // The local agent listens on the loopback address (local connections only by default),
            // which this machine's name need not resolve to.
            var executor = new ServiceQueryExecutor(agent.IsLocalServer ? "127.0.0.1" : agent.Host, agent.Port, channelOptions);
            var handshake = executor.Handshake();
            agent.QueryExecutor = executor;
            agent.Versions = handshake.Value;
            // The plan the agent's account state gives; without one nothing a plan gates is allowed.
            agent.Features = handshake.Value != null ? new FeaturesManager(handshake.Value.AgentId, handshake.Value.Account) : new FeaturesManager(Guid.Empty, null);

            if (handshake.Value == null || handshake.Value.AccessMode != ServiceAccessMode.Normal)
            {
                // The agent answers but runs in safe mode: its error says why.
                result.AddMessage(AgentConnectionMsgType.SafeMode);
                agent.ErrorText = handshake.Error;
                agent.Status = AgentStatus.Failed;
                return result;
            }

            result.AddMessage(CompareVersions(handshake.Value.Version, RepositoryBLL.AppInfo.Version));
            // An agent never activated (no account) answers but is not active.
            if (!result.CanConnect)
                agent.Status = AgentStatus.Failed;
            else
                agent.Status = handshake.Value.AccountId == 0 ? AgentStatus.NotActivated : AgentStatus.Active;
            return result;
        }

        /// <summary>
        /// A different major version can't work together, so the older side must be updated; a
        /// different minor version or build only suggests it.
        /// </summary>
        internal static AgentConnectionMsgType CompareVersions(string agentVersion, string consoleVersion)
        {
            Version agent, console;
            if (!Version.TryParse(agentVersion, out agent) || !Version.TryParse(consoleVersion, out console))
                return AgentConnectionMsgType.UnknownError;

            int compared = agent.CompareTo(console);
            if (compared == 0)
                return AgentConnectionMsgType.Success;
            if (agent.Major != console.Major)
                return compared < 0 ? AgentConnectionMsgType.NeedUpdateAgent : AgentConnectionMsgType.NeedUpdateConsole;
            return compared < 0 ? AgentConnectionMsgType.SuggestUpdateAgent : AgentConnectionMsgType.SuggestUpdateConsole;
        }
    }
}
