/*
 * Implements the download adapter for a remote agent by forwarding each call to the agent's query
 * executor. The two revision-state reads first check the agent's status. If the agent is not
 * usable they return a ServerUnavailable result without querying. Otherwise they prefix any
 * executor error with a connection message and keep the returned value and fail reason. The
 * remaining members pass calls through unchanged, apart from a case-insensitive lookup of a server
 * by name.
 */
using System.Linq;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Verification;

namespace TalreRix.GuiTool.Forms
{
    class DownloadAgentAdapter: IDownloadAgentAdapter
    {        
        /// <summary>
        /// The constructor accepts null, but every member except GetAgent dereferences Agent, so a
        /// usable instance needs a non-null agent.
        /// </summary>
        private readonly AgentWrapper Agent;

        public DownloadAgentAdapter(AgentWrapper agent)
        {
            Agent = agent;
        }

        #region Implementation of IDownloadingAdapter

        public bool IsLocalServer
        {
            get { return Agent.IsLocalServer; }
        }

        public string HostName
        {
            get { return Agent.Host; }
        }

        public ServiceQueryResult DeleteDownloadFromList(int taskId)
        {
            return Agent.QueryExecutor.DeleteDownloadFromList(taskId);
        }

        public IVerificationExecutor CreateVerificationExecutor()
        {
            return new AgentVerificationExecutor(Agent.QueryExecutor);
        }

        public ServiceQueryResult<QueuedTaskInfo[]> GetDownloadRevisionStates()
        {
            // A non-empty status text means the agent cannot serve queries, so the executor is
            // never called in that case.
            string emptyErrorText = GetEmptyText(Agent);
            if (!string.IsNullOrEmpty(emptyErrorText))
            {
                return new ServiceQueryResult<QueuedTaskInfo[]>()
                {
                    Error = emptyErrorText,
                    FailReason = ServiceFailReason.ServerUnavailable
                };
            }

            var q = Agent.QueryExecutor.GetDownloadRevisionStates();

            if (!string.IsNullOrEmpty(q.Error))
            {
                // Only the error text is replaced. Value and FailReason are passed through, so
                // partial data the executor returned is still shown.
                string error = "An error occurred while attempting to connect to the server:\r\n" + q.Error;

                return new ServiceQueryResult<QueuedTaskInfo[]>
                {
                    Value = q.Value,
                    Error = error,
                    FailReason = q.FailReason
                };
            }
            // On success the executor's result is returned as it is.
            return q;
        }

        public ServiceQueryResult<QueuedTaskInfo[]> GetRestoreRevisionStates()
        {
            string emptyErrorText = GetEmptyText(Agent);
            if (!string.IsNullOrEmpty(emptyErrorText))
            {
                return new ServiceQueryResult<QueuedTaskInfo[]>()
                {
                    Error = emptyErrorText,
                    FailReason = ServiceFailReason.ServerUnavailable
                };
            }

            var q = Agent.QueryExecutor.GetRestoreRevisionStates();

            if (!string.IsNullOrEmpty(q.Error))
            {
                string error = "An error occurred while attempting to connect to the server:\r\n" + q.Error;

                return new ServiceQueryResult<QueuedTaskInfo[]>
                {
                    Value = q.Value,
                    Error = error,
                    FailReason = q.FailReason
                };
            }
            return q;
        }
        /// <summary>
        /// Maps an agent status to a message for empty or unavailable lists. An empty string means
        /// the caller may go ahead and query: that covers a null agent and any status not listed
        /// here.
        /// </summary>
        public static string GetEmptyText(AgentWrapper agent)
        {
            if (agent != null)
            {
                switch (agent.Status)
                {
                    // Connecting gets a progress message rather than an error, because the
                    // connection may still succeed.
                    case AgentStatus.Connecting: return string.Format("Connecting to SQL Cloud Backup agent on {0}...", agent.Host);                    
                    case AgentStatus.Stopped: return string.Format("Unable to connect to the server.\r\nSQL Cloud Backup agent on {0} is stopped", agent.Host);
                    case AgentStatus.NotActivated: 
                    case AgentStatus.Deactivated: return string.Format("Unable to connect to the server.\r\nSQL Cloud Backup agent on {0} is not activated.", agent.Host);
                    // These five statuses all share one generic "now unavailable" message.
                    case AgentStatus.NotInstalled:
                    case AgentStatus.Starting:
                    case AgentStatus.Stopping:
                    case AgentStatus.OnMaintanance:
                    case AgentStatus.AccountIsBlocked:return string.Format("Unable to connect to the server\r\nSQL Cloud Backup agent on {0} is now unavailable", agent.Host);
                }
            }
            return string.Empty;
        }

        public ServiceQueryResult ChangeDownloadStatus(int taskId, UniversalTaskStatus status)
        {
            return Agent.QueryExecutor.ChangeDownloadStatus(taskId, status);
        }

        public AgentWrapper GetAgent()
        {
            return Agent;
        }

        public SqlServerItem FindSqlServerByName(string sqlServerName)
        {
            // Names are matched without regard to case. The first match is returned, or null if
            // there is none.
            return Agent.SqlServers.Where((x) => string.Compare(x.SqlServerInfo.Name, sqlServerName, true) == 0).FirstOrDefault();
        }

        public ServiceQueryResult UpdatePostAction(int taskId,string xmlActions)
        {
            return Agent.QueryExecutor.ModifyPostAction(taskId, xmlActions);
        }

        public ServiceQueryResult<string> GetTaskDetails(int taskId)
        {
            // Delegates entirely to the agent, which builds the details text on its side.
            return Agent.QueryExecutor.GetAllActions(taskId);
        }

        #endregion
    }
}
