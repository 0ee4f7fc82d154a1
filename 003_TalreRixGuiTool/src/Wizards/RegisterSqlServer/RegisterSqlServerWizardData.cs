using System;
using TalreRix.GuiTool.Engine;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer
{
    /// <summary>
    /// What the Register SQL Server wizard's pages share: the server and login the user gives,
    /// and the registrator whose steps they run. Which page follows a step is read from the
    /// registrator's state.
    /// </summary>
    internal class RegisterSqlServerWizardData : IDisposable
    {
        public readonly AgentListStore AgentStore;

        public readonly SqlServerRegistrator2 Registrator;

        public SqlServerInfo Info = new SqlServerInfo();

        /// <summary>
        /// The server as the tree shows it, once registered.
        /// </summary>
        public SqlServerItem RegisteredServer { get; private set; }

        public RegisterSqlServerWizardData(AgentListStore agentStore)
        {
            AgentStore = agentStore;
            Registrator = new SqlServerRegistrator2(agentStore);
            Registrator.SqlServerWasAdded += Registrator_SqlServerWasAdded;
        }

        /// <summary>
        /// The agent's list now holds the server: it is kept in the GUI's list file too.
        /// </summary>
        private void Registrator_SqlServerWasAdded(object sender, EventArgs e)
        {
            RegisteredServer = AgentStore.FindSqlServer(Registrator.SqlServerInfo.Name);
            AgentStore.Save();
        }

        /// <summary>
        /// The agent's service account is asked about only where the agent logs in with it.
        /// </summary>
        public bool CheckAgentPermissions
        {
            get { return Info.WinAuth; }
        }

        /// <summary>
        /// The page that the registrator's state leads to after a step.
        /// </summary>
        public WizardPage GetNextPage()
        {
            if (!Registrator.Successful)
                return WizardPage.Fail;
            if (Registrator.WasRegistered)
                return WizardPage.Success;
            var msg = Registrator.ConnectionResult == null ? AgentConnectionMsgType.UnknownError : Registrator.ConnectionResult.MsgType;
            if ((msg & (AgentConnectionMsgType.NeedInstallSpSet | AgentConnectionMsgType.NeedUpdateSpSet | AgentConnectionMsgType.SuggestUpdateSpSet)) != 0
                && Registrator.SpSetInfo != null && Registrator.SpSetInfo.CanToInstallSpSet)
                return WizardPage.InstallSpSet;
            if ((msg & AgentConnectionMsgType.AgentIsStopped) != 0)
                return WizardPage.RunAgent;
            if (!Registrator.AgentHasSaPermissions)
                return WizardPage.GrantSaPermissions;
            return WizardPage.Fail;
        }

        /// <summary>
        /// Why the server was not registered, in words.
        /// </summary>
        public string GetErrorText()
        {
            if (Registrator.ResultException != null)
                return ExceptionProcessing.GetFriendlyMessage(Registrator.ResultException).Message;
            var result = Registrator.ConnectionResult;
            if (result == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(result.ErrorMessage))
                return result.ErrorMessage;
            var msg = result.MsgType;
            if ((msg & AgentConnectionMsgType.NeedInstallAgent) != 0)
                return "The agent is not installed on the computer of this SQL Server.";
            if ((msg & AgentConnectionMsgType.RemoteConnectionIsDenied) != 0)
                return "The agent of this SQL Server accepts local connections only.";
            if ((msg & AgentConnectionMsgType.AgentNotAccessible) != 0)
                return "The agent is not accessible.";
            if ((msg & AgentConnectionMsgType.NeedUpdateConsole) != 0)
                return "This program is older than the agent or the stored procedures on the SQL Server. Please update it.";
            if ((msg & AgentConnectionMsgType.NeedUpdateAgent) != 0)
                return "The agent is older than this program. Please update the agent.";
            if ((msg & AgentConnectionMsgType.SafeMode) != 0)
                return "The agent runs in safe mode.";
            if ((msg & (AgentConnectionMsgType.NeedInstallSpSet | AgentConnectionMsgType.NeedUpdateSpSet)) != 0)
                return "The stored procedures are not installed on this SQL Server.";
            if ((msg & AgentConnectionMsgType.AgentIsStopped) != 0)
                return "The agent is stopped.";
            return msg.ToString();
        }

        public void Dispose()
        {
            Registrator.Dispose();
        }
    }
}
