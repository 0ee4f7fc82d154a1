using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.UserControls;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// The main window: menus and toolbar above the main area (server tree and dashboard), and
    /// a status line with the agent's state.
    /// </summary>
    public partial class MainForm : Form
    {
        public AppEnvironment Env { get; private set; }

        private readonly DashboardModel _Model;
        private readonly DashboardAsyncUpdater _AsyncUpdater;

        public MainForm(AgentListStore agentStore)
        {
            InitializeComponent();

            Env = new AppEnvironment(this, agentStore);
            _Model = new DashboardModel(agentStore);
            var bannerAccumulator = new BannerAccumulator(agentStore, new RegBannerInfoSaver());
            _AsyncUpdater = new DashboardAsyncUpdater(new DashboardGuiUpdater(this, _Model), _Model, bannerAccumulator, Env);

            MA.instancesControl.treeInstances.AfterSelect += (s, e) => UpdateView();
            MA.instancesControl.treeInstances.NodeMouseClick += treeInstances_NodeMouseClick;
            MA.Dashboard.linkDoAction.LinkLabel.LinkClicked += linkDoAction_LinkClicked;
        }

        /// <summary>
        /// Shows the dashboard for what the tree has selected.
        /// </summary>
        internal void UpdateView()
        {
            _Model.SetCurrentObj(Env.GetSelectedObject());
            _AsyncUpdater.UpdateView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            MainFormSettings.LoadDataFromReg(this);
            Env.FillServerTree();
            Env.RefreshServiceState();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _AsyncUpdater.timerSummaryUpdate.Stop();
            MainFormSettings.SaveDataToReg(this);
            Env.AgentStore.Save();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The informer's links; the actions of later jobs come with them.
        /// </summary>
        private void linkDoAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Link.Tag is LinkAction && (LinkAction)e.Link.Tag == LinkAction.StartService)
                Env.ControlLocalAgent(true);
        }

        /// <summary>
        /// A server's context menu offers what can be done with it; starting and stopping apply
        /// to this machine's agent. The actions of later jobs come with them.
        /// </summary>
        private void treeInstances_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var server = e.Node.Tag as SqlServerItem;
            if (e.Button != MouseButtons.Right || server == null) return;
            MA.instancesControl.treeInstances.SelectedNode = e.Node;
            bool local = server.Agent != null && server.Agent.IsLocalServer;
            menuTreeServerStart.Enabled = local && server.Agent.Status == AgentStatus.Stopped;
            menuTreeServerStop.Enabled = local && server.Agent.Status == AgentStatus.Active;
            menuTreeServer.Show(MA.instancesControl.treeInstances, e.Location);
        }

        private void menuTreeServer_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            TreeNode node = MA.instancesControl.treeInstances.SelectedNode;
            switch (e.ClickedItem.Tag is DashboardTreeServerAction ? (DashboardTreeServerAction)e.ClickedItem.Tag : DashboardTreeServerAction.Unknown)
            {
                case DashboardTreeServerAction.Start:
                    Env.ControlLocalAgent(true);
                    break;
                case DashboardTreeServerAction.Stop:
                    Env.ControlLocalAgent(false);
                    break;
                case DashboardTreeServerAction.Refresh:
                    Env.RefreshServiceState();
                    if (node != null)
                        Env.RetrieveDatabases(node, string.Empty);
                    break;
            }
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuRefresh_Click(object sender, EventArgs e)
        {
            Env.RefreshServiceState();
        }

        private void menuAgentStart_Click(object sender, EventArgs e)
        {
            Env.ControlLocalAgent(true);
        }

        private void menuAgentStop_Click(object sender, EventArgs e)
        {
            Env.ControlLocalAgent(false);
        }
    }
}
