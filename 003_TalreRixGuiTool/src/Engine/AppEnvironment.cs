using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// What the main window's jobs share: the window, the agents and the tree of their servers.
    /// </summary>
    public class AppEnvironment
    {
        public readonly MainForm P;
        public readonly AgentListStore AgentStore;
        internal readonly MenuItemsController _MenuItemsController;

        public AppEnvironment(MainForm mainForm, AgentListStore agentStore)
        {
            P = mainForm;
            AgentStore = agentStore;
            _MenuItemsController = new MenuItemsController(mainForm);
        }

        /// <summary>
        /// The download/restore queue that runs in this process, for when no agent is active
        /// (Program.Main's).
        /// </summary>
        internal ConsoleDownloadAdapter TaskQueue { get; set; }

        internal TaskManagerEnvGui QueueManagerEnv
        {
            get { return TaskQueue == null ? null : (TaskManagerEnvGui)TaskQueue.Env; }
        }

        /// <summary>
        /// The update checks (Program.Main's): Help > Check for Updates and the update banner.
        /// </summary>
        internal UpdatesManager Updates { get; set; }

        internal IDownloadAgentAdapter CreateTaskQueueAdapter()
        {
            return TaskQueue;
        }

        private readonly DateTime _Started = DateTime.UtcNow;
        private readonly System.Collections.Generic.HashSet<int> _ShownMessages = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// The managers' poll of the agent's queue: the message of a set (ShowMsgBoxTask) that has
        /// run since this program started is shown once. This program's queue shows its own.
        /// </summary>
        internal void ShowTaskMessages(IDownloadAgentAdapter adapter, QueuedTaskInfo[] states)
        {
            if (adapter.GetAgent() == null)
                return;
            foreach (var message in states.Select(x => x.GetActiveItem()).Where(x => x != null && x.Type == UniversalTaskType.ShowMsgBox && x.DateFinishedUtc > _Started))
                lock (_ShownMessages)
                    if (_ShownMessages.Add(message.TaskId))
                        P.BeginInvoke((MethodInvoker)(() => MsgBox.ShowInformation(P, message.ResultLogMessage)));
        }

        // Restore: the Restore Database wizard and the Restore Manager.

        /// <summary>
        /// The Restore Manager window while it is open.
        /// </summary>
        internal Form RestoreManager { get; private set; }

        internal void ShowRestoreManager()
        {
            if (RestoreManager == null || RestoreManager.IsDisposed)
            {
                RestoreManager = new RestoreManagerForm(this);
                RestoreManager.Show(P);
            }
            else
                RestoreManager.Activate();
        }

        // Download: the Download Manager, on this machine's agent when it is active,
        // else on this program's queue

        internal Form DownloadManager { get; private set; }

        internal IDownloadAgentAdapter CreateDownloadAdapter()
        {
            var agent = AgentStore.LocalAgent;
            return agent != null && agent.Status == AgentStatus.Active ? new DownloadAgentAdapter(agent) : CreateTaskQueueAdapter();
        }

        /// <summary>
        /// A download queued by the wizard is followed in the Download Manager.
        /// </summary>
        internal void RunDownloadWizard(Wizards.Download.DownloadWizardData data)
        {
            using (var wizard = Wizards.WizardManager.CreateDownloadWizard(data))
            {
                if (wizard.ShowDialog(P) != DialogResult.OK)
                    return;
                var error = data.Queue();
                if (!string.IsNullOrEmpty(error))
                    MsgBox.ShowError(P, error);
                else
                    ShowDownloadManager();
            }
        }

        internal void ShowDownloadManager()
        {
            if (DownloadManager == null || DownloadManager.IsDisposed)
            {
                DownloadManager = new DownloadManagerForm(this);
                DownloadManager.Show(P);
            }
            else
                DownloadManager.Activate();
        }

        /// <summary>
        /// A restore queued by the wizard is followed in the Restore Manager.
        /// </summary>
        public void RunRestoreWizard(Wizards.Restore.RestoreWizardData data)
        {
            using (var wizard = Wizards.WizardManager.CreateRestoreWizard(data))
                if (wizard.ShowDialog(P) == DialogResult.OK)
                    ShowRestoreManager();
        }

        /// <summary>
        /// True while the Options dialog is open for a server whose agent can't be asked: it
        /// offers only the storage speed test.
        /// </summary>
        internal bool OnlySpeedTestAvailable { get; set; }

        /// <summary>
        /// The Options dialog of the server's agent, opened on the tab given: the options as
        /// saved, or null when it was cancelled. A change that the agent takes only at its start
        /// offers to restart this machine's agent. For an agent that can't be asked it offers only
        /// the storage speed test.
        /// </summary>
        internal OptionsFormData ShowOptions(SqlServerItem server, AgentOptionTab startPage)
        {
            OnlySpeedTestAvailable = !server.CanExecuteQueries();
            using (var form = new OptionsForm(this, server, startPage, null))
            {
                var result = form.ShowDialog(P);
                OnlySpeedTestAvailable = false;
                if (result != DialogResult.OK)
                    return null;
                if (form.RequiredRestartAgent && server.Agent.IsLocalServer &&
                    MsgBox.ShowYesNo(P, "The agent must be restarted to apply the new settings. Do you want to restart it now?") == DialogResult.Yes)
                {
                    ControlLocalAgent(false);
                    ControlLocalAgent(true);
                }
                return form.Options;
            }
        }

        /// <summary>
        /// Opens the Customer Portal for the agent of the selection (else this machine's).
        /// </summary>
        internal void LoginToCustomerPortal(LoginToCustomerPortal_Action action)
        {
            LinkOpener.LoginToCustomerPortal(P, GetSelectedAgent(), action);
        }

        /// <summary>
        /// The agent of the selected server, else this machine's.
        /// </summary>
        internal AgentWrapper GetSelectedAgent()
        {
            var server = GetSelectedObject().Instance;
            return server != null ? server.Agent : AgentStore.LocalAgent;
        }

        /// <summary>
        /// Asks the agents again for their state and their account's: every agent, else the
        /// selected server's; updateView shows it in the tree and the dashboard.
        /// </summary>
        public void UpdateAccountStatus(bool allAgents, bool updateView)
        {
            if (allAgents && updateView)
            {
                RefreshServiceState();
                return;
            }
            foreach (var agent in allAgents ? AgentStore.AllAgents : new[] { GetSelectedAgent() })
                agent.RefreshStatus();
            if (updateView)
                P.UpdateView();
        }

        private TreeView Tree
        {
            get { return P.MA.instancesControl.treeInstances; }
        }

        /// <summary>
        /// The server or database selected in the tree; with none, all servers.
        /// </summary>
        public InstanceAndDb GetSelectedObject()
        {
            TreeNode node = Tree.SelectedNode;
            if (node != null && node.Tag is DatabaseItem && node.Parent != null && node.Parent.Tag is SqlServerItem)
                return new InstanceAndDb(SelectedObjectType.Database, (SqlServerItem)node.Parent.Tag, (DatabaseItem)node.Tag);
            if (node != null && node.Tag is SqlServerItem)
                return new InstanceAndDb(SelectedObjectType.SqlServer, (SqlServerItem)node.Tag, null);
            return new InstanceAndDb(SelectedObjectType.All, null, null);
        }

        /// <summary>
        /// One node for each registered SQL Server, named with its agent's state.
        /// </summary>
        public void FillServerTree()
        {
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            foreach (var server in AgentStore.GetSqlServers())
                Tree.Nodes.Add(new TreeNode(server.GetNodeText()) { Tag = server });
            Tree.EndUpdate();
        }

        /// <summary>
        /// Connects to each agent again and shows the states it answers: in the tree, the menus
        /// and the dashboard.
        /// </summary>
        public void RefreshServiceState()
        {
            foreach (var agent in AgentStore.AllAgents)
                agent.RefreshStatus();
            foreach (TreeNode node in Tree.Nodes)
            {
                var server = node.Tag as SqlServerItem;
                if (server != null)
                    node.Text = server.GetNodeText();
            }
            // An open manager follows the agent's state, as a new one would.
            if (DownloadManager != null && !DownloadManager.IsDisposed)
                ((DownloadManagerForm)DownloadManager).Model.ChangeAdapter(CreateDownloadAdapter());
            if (RestoreManager != null && !RestoreManager.IsDisposed)
                ((RestoreManagerForm)RestoreManager).Model.ChangeAdapter(CreateDownloadAdapter());
            P.UpdateView();
        }

        /// <summary>
        /// Lists the server's databases under its node, off the GUI thread, and selects the one
        /// named (if it is there).
        /// </summary>
        public void RetrieveDatabases(TreeNode serverNode, string selectedDb)
        {
            var server = serverNode.Tag as SqlServerItem;
            if (server == null || !server.CanExecuteQueries()) return;
            Thread thread = ThreadWorker.CreateBackgroundThread(() =>
            {
                DatabaseItemList databases = new DbListRetriever().GetDatabasesForInstance(P, server);
                ThreadGuiWorker.Invoke(P, () =>
                {
                    serverNode.Nodes.Clear();
                    if (!string.IsNullOrEmpty(databases.Error))
                    {
                        serverNode.Nodes.Add(new TreeNode(databases.Error));
                        return;
                    }
                    foreach (var database in databases)
                    {
                        var dbNode = new TreeNode(database.GetNodeText()) { Tag = database };
                        serverNode.Nodes.Add(dbNode);
                        if (string.Compare(database.Name, selectedDb, true) == 0)
                            Tree.SelectedNode = dbNode;
                    }
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Starts or stops this machine's agent, then shows its new state.
        /// </summary>
        public void ControlLocalAgent(bool start)
        {
            using (var adapter = new LocalAgentAdapter())
            {
                var result = start ? adapter.StartService() : adapter.StopService();
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                    MsgBox.ShowError(P, result.ErrorMessage);
            }
            // A started service opens its channel at the port of its connection settings (which the
            // Options dialog may have changed) a moment after its process is up, and answers in
            // safe mode until its start has finished.
            if (start)
                AgentStore.LocalAgent.Port = AgentConfigSettings.Load(AgentConfigSettings.GetDefaultFileName()).Port;
            for (int i = 0; start && i < 20; i++)
            {
                if ((AgentStore.LocalAgent.RefreshStatus().MsgType & (AgentConnectionMsgType.AgentNotAccessible | AgentConnectionMsgType.SafeMode)) == 0)
                    break;
                Thread.Sleep(500);
            }
            RefreshServiceState();
        }
    }
}
