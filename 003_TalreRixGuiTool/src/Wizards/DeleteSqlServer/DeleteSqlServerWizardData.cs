using System;
using System.Data.SqlClient;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.RepositoryBLL.Utils;

namespace TalreRix.GuiTool.Wizards.DeleteSqlServer
{
    /// <summary>
    /// The registered server to delete, where to delete it from, and how it went.
    /// </summary>
    internal class DeleteSqlServerWizardData
    {
        public readonly SqlServerItem Server;

        public readonly AgentListStore AgentStore;

        public HowtoDeleteServer HowToDelete = HowtoDeleteServer.FromAgent;

        /// <summary>
        /// Empty when the deletion went through.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public DeleteSqlServerWizardData(SqlServerItem server, AgentListStore agentStore)
        {
            Server = server;
            AgentStore = agentStore;
        }

        /// <summary>
        /// From the agent, the agent forgets the server first (a refusal keeps it everywhere),
        /// and the stored procedures this program installed on another computer's SQL Server are
        /// removed; either way the console's list drops it.
        /// </summary>
        public void Delete()
        {
            ErrorMessage = string.Empty;
            if (HowToDelete == HowtoDeleteServer.FromAgent)
            {
                if (!Server.Agent.CanExecuteQueries())
                {
                    ErrorMessage = "The agent is not accessible, so the registration cannot be deleted from it.";
                    return;
                }
                var result = Server.Agent.QueryExecutor.DeleteSqlServerInfo(Server.SqlServerInfo.Id);
                if (!string.IsNullOrEmpty(result.Error))
                {
                    ErrorMessage = result.Error;
                    return;
                }
                if (!Server.Agent.IsLocalServer)
                    ErrorMessage = RemoveStoredProcedures();
            }
            Server.Agent.SqlServers.Remove(Server);
            AgentStore.Save();
        }

        private string RemoveStoredProcedures()
        {
            try
            {
                using (var connection = new SqlConnection(Server.SqlServerInfo.GetConnectionString()))
                {
                    connection.Open();
                    new SpSetInstaller(connection).UnistallStoredProcedures();
                }
                return string.Empty;
            }
            catch (Exception exc)
            {
                return "The stored procedures were not removed from the SQL Server: " + ExceptionProcessing.GetFriendlyMessage(exc).Message;
            }
        }
    }
}
