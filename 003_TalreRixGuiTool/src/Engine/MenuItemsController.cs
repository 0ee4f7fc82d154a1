namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Keeps the main form's menus, toolbar and status line in step with the selection and the
    /// agent's state. Starting and stopping apply to this machine's agent.
    /// </summary>
    internal class MenuItemsController
    {
        private readonly MainForm P;

        public MenuItemsController(MainForm mainForm)
        {
            P = mainForm;
        }

        public void UpdateGuiState(InstanceAndDb selectedObj, AgentStatus status)
        {
            AgentWrapper agent = selectedObj.Instance != null ? selectedObj.Instance.Agent : P.Env.AgentStore.LocalAgent;
            bool local = agent != null && agent.IsLocalServer;

            P.menuAgentStart.Enabled = P.toolAgentStart.Enabled = local && status == AgentStatus.Stopped;
            P.menuAgentStop.Enabled = P.toolAgentStop.Enabled = local && (status == AgentStatus.Active || status == AgentStatus.NotActivated
                || status == AgentStatus.Deactivated || status == AgentStatus.AccountIsBlocked || status == AgentStatus.Failed);
            P.menuAgentActivate.Enabled = P.menuAgentDeactivate.Enabled = agent != null && agent.CanExecuteQueries();

            P.menuAgentOptions.Enabled = selectedObj.Instance != null;

            if (agent != null)
                P.labelAgentState.Text = string.Format("Agent on {0}: {1}", agent.Host, new SqlServerItem { Agent = agent }.StatusString);
        }
    }
}
