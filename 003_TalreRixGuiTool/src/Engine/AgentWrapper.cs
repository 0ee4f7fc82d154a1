using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// One agent as the GUI knows it: where it listens, its state, the connection to its service
    /// manager once made, and the SQL Servers registered in it.
    /// </summary>
    public class AgentWrapper
    {
        public readonly string Host;
        public int Port;

        public AgentStatus Status;

        /// <summary>
        /// Set while the last connection attempt failed; the tree shows the server as failed.
        /// </summary>
        public string ErrorText;

        /// <summary>
        /// Null until a connection has been made.
        /// </summary>
        public ServiceQueryExecutor QueryExecutor;

        /// <summary>
        /// The agent's version, from its handshake.
        /// </summary>
        public HandshakeInfo Versions;

        /// <summary>
        /// What the agent's account may do; null until a connection has been made.
        /// </summary>
        public FeaturesManager Features;

        /// <summary>
        /// Identifies this GUI's session to the agent.
        /// </summary>
        public readonly Guid SessionId = Guid.NewGuid();

        public readonly List<SqlServerItem> SqlServers = new List<SqlServerItem>();

        public AgentWrapper(string host, int port)
        {
            Host = host;
            Port = port;
            Status = AgentStatus.Connecting;
        }

        /// <summary>
        /// The agent's computer, as the upload locations' agent list shows it.
        /// </summary>
        public override string ToString()
        {
            return Host;
        }

        /// <summary>
        /// The agent of this machine: the GUI reaches it without SQL Server and can start and
        /// stop its service.
        /// </summary>
        public bool IsLocalServer
        {
            get { return AgentListStore.IsLocalHost(Host); }
        }

        public bool IsNotConnected
        {
            get { return QueryExecutor == null; }
        }

        public bool CanExecuteQueries()
        {
            if (QueryExecutor == null || !string.IsNullOrEmpty(ErrorText)) return false;
            switch (Status)
            {
                case AgentStatus.Active:
                case AgentStatus.NotActivated:
                case AgentStatus.Deactivated:
                case AgentStatus.AccountIsBlocked:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Query parameters that sign the customer portal in as this agent's account.
        /// </summary>
        public string GetAuthParamsForService()
        {
            return "agentid=" + Uri.EscapeDataString((Features != null ? Features.AgentId : Guid.Empty).ToString());
        }

        public SqlServerItem AddSqlServer(SqlServerInfo info)
        {
            var item = new SqlServerItem { SqlServerInfo = info, Agent = this };
            SqlServers.Add(item);
            return item;
        }

        /// <summary>
        /// Connects again and takes the state the agent answers. The local agent's service state
        /// is read first; an agent that does not answer is marked failed (AgentNotAccessible).
        /// </summary>
        public AgentConnectionResult RefreshStatus()
        {
            var state = ServiceState.Running;
            if (IsLocalServer)
                using (var adapter = new LocalAgentAdapter())
                    state = adapter.GetAgentStatus().State;

            try
            {
                return AgentConnector.ConnectTo(AgentListStore.ChannelOptions, this, null, state, null);
            }
            catch (Exception ex)
            {
                if (!(ex is WebException || ex is SocketException || ex is RemotingException))
                    throw;
                QueryExecutor = null;
                Status = AgentStatus.Failed;
                ErrorText = ex.Message;
                var result = new AgentConnectionResult();
                result.AddMessage(AgentConnectionMsgType.AgentNotAccessible);
                return result;
            }
        }
    

        // Restore/download wizards: where this agent's downloads go, kept for the user
        // under the agent's host in the registry.

        public string DownloadFilePathTemplate { get; private set; }

        public string DownloadFolderPathTemplate { get; private set; }

        public void ExtractDownloadPathTemplates()
        {
            using (var key = SharedLocalBLL.RegistryWorker.Instance.GetRegistryKeyForUser(@"DownloadWizard\" + Host))
            {
                DownloadFilePathTemplate = SharedLocalBLL.RegistryWorker.Instance.GetStringValue(key, "TargetFilePathTemplate", string.Empty);
                DownloadFolderPathTemplate = SharedLocalBLL.RegistryWorker.Instance.GetStringValue(key, "TargetFolderPathTemplate", string.Empty);
            }
        }

        public void SaveDownloadRevPathTemplate(bool isFile, string template)
        {
            using (var key = SharedLocalBLL.RegistryWorker.Instance.GetRegistryKeyForUser(@"DownloadWizard\" + Host))
                SharedLocalBLL.RegistryWorker.Instance.SetValue(key, isFile ? "TargetFilePathTemplate" : "TargetFolderPathTemplate", template);
        }
    }
}
