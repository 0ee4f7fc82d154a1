/*
 * Connects the main window's menus, toolbar, tree context menus and dashboard sections to wizards,
 * dialogs and calls on an agent's query executor, then refreshes what changed. Dashboard handlers
 * act on _Model.SelectedObj, which UpdateView sets from the tree's selection, while the
 * context-menu handlers act on the tree's SelectedNode, which a right-click selects first. After
 * an action the code either reloads one section through WithSelection, reloads a server node's
 * databases, or refills the whole tree through ShowServers, which ends in UpdateView. Startup runs
 * the constructor, then OnLoad (settings, tree, service state), then OnShown (nag screen); closing
 * stops the summary timer and saves settings and the agent list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Dashboard;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Forms.FileBackupStatus;
using TalreRix.GuiTool.Forms.FileDownloadStatus;
using TalreRix.GuiTool.Forms.NagScreen;
using TalreRix.GuiTool.Forms.UploadProviders;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.GuiTool.TabbedDialogs;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.GuiTool.TabbedDialogs.RevDetails;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Activation;
using TalreRix.GuiTool.Wizards.Converter;
using TalreRix.GuiTool.Wizards.Backup;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using TalreRix.GuiTool.Wizards.DownloadFiles;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.GuiTool.Wizards.SetupFilesBackup;
using TalreRix.GuiTool.Wizards.UpgradeToAzure;
using TalreRix.GuiTool.Wizards.RunScheduledBackup;
using TalreRix.GuiTool.Wizards.Scheduler;
using TalreRix.GuiTool.UserControls.MA.Dashboard;
using TalreRix.GuiTool.Wizards.Restore;
using TalreRix.GuiTool.Wizards.ScheduleRestore;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// The main window: menus and toolbar above the main area (server tree and dashboard), and
    /// a status line with the agent's state.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared with the wizards and dialogs opened here; it wraps this form and the agent store
        /// and serves tree selection, agent control, account status and refreshes.
        /// </summary>
        public AppEnvironment Env { get; private set; }

        /// <summary>
        /// Holds the dashboard's current selection; every dashboard handler reads SelectedObj from
        /// it and treats null as nothing to do.
        /// </summary>
        private readonly DashboardModel _Model;
        /// <summary>
        /// Fetches the dashboard sections in the background and owns the summary timer stopped on
        /// closing.
        /// </summary>
        private readonly DashboardAsyncUpdater _AsyncUpdater;
        /// <summary>
        /// Keeps the banner list and the dismissals; shared with the async updater so both see the
        /// same banners.
        /// </summary>
        private readonly BannerAccumulator _BannerAccumulator;

        /// <summary>
        /// The agent store is shared by the environment, the model and the banner accumulator, so
        /// all of them see the same registered servers and agents.
        /// </summary>
        public MainForm(AgentListStore agentStore)
        {
            // Has to run first: MA, its tree and its dashboard sections are created here, and
            // every subscription below dereferences them.
            InitializeComponent();

            Env = new AppEnvironment(this, agentStore);
            _Model = new DashboardModel(agentStore);
            _BannerAccumulator = new BannerAccumulator(agentStore, new RegBannerInfoSaver());
            // Built last because it needs the model, the banner accumulator and the environment
            // created above; the GUI updater it gets works on the same _Model instance.
            _AsyncUpdater = new DashboardAsyncUpdater(new DashboardGuiUpdater(this, _Model), _Model, _BannerAccumulator, Env);

            // Any change of tree selection, including the one a right-click makes, reloads the
            // dashboard for the new node.
            MA.instancesControl.treeInstances.AfterSelect += (s, e) => UpdateView();
            MA.instancesControl.treeInstances.NodeMouseClick += treeInstances_NodeMouseClick;
            MA.Dashboard.linkDoAction.LinkLabel.LinkClicked += linkDoAction_LinkClicked;
            MA.Dashboard.BannerAction += Dashboard_BannerAction;
            // A section whose filter changed reloads only itself, and only while a concrete server
            // or database with agent data is selected.
            MA.Dashboard.sectionBackupHistory.ParamsChanged += (s, e) => WithSelection(_AsyncUpdater.RetrieveBackupHistory);
            MA.Dashboard.sectionLastErrors.ParamsChanged += (s, e) => WithSelection(_AsyncUpdater.RetrieveErrors);
            MA.Dashboard.sectionRestoreHistory.ParamsChanged += (s, e) => WithSelection(_AsyncUpdater.RetrieveRestoreHistory);
            MA.Dashboard.sectionLastErrors.DismissWasClicked += sectionLastErrors_DismissWasClicked;
            MA.Dashboard.sectionRestoreHistory.DetailsRequested += sectionRestoreHistory_DetailsRequested;
            MA.Dashboard.scheduleSection.ActionRequested += scheduleSection_ActionRequested;
            MA.Dashboard.sectionBackupHistory.buttonDetails.Click += sectionBackupHistory_DetailsClick;
            MA.Dashboard.sectionBackupHistory.SkipUploadRequested += sectionBackupHistory_SkipUploadRequested;
            MA.Dashboard.sectionBackupHistory.buttonRestore.Click += sectionBackupHistory_RestoreClick;
            MA.Dashboard.sectionScheduledRestoringTasks.ActionRequested += sectionScheduledRestoringTasks_ActionRequested;
            MA.Dashboard.sectionBackupHistory.buttonConvert.Click += sectionBackupHistory_ConvertClick;
            MA.Dashboard.sectionBackupHistory.DownloadRequested += sectionBackupHistory_DownloadRequested;
        }

        /// <summary>
        /// Download: the Download wizard of a revision uploaded to an FTP server or the web storage.
        /// </summary>
        private void sectionBackupHistory_DownloadRequested(object sender, Args<LocalRevisionInfo> e)
        {
            // Nothing happens when no server is selected; the revision comes from the event and
            // the server from the model.
            var server = _Model.SelectedObj == null ? null : _Model.SelectedObj.Instance;
            if (server != null)
                Env.RunDownloadWizard(Wizards.Download.DownloadWizardData.ForUploadedRevision(Env, server, e.Value));
        }

        /// <summary>
        /// upload: the agent gives up the revision's uploads not done yet; the history is fetched again.
        /// </summary>
        private void sectionBackupHistory_SkipUploadRequested(object sender, Args<LocalRevisionInfo> e)
        {
            // A null executor (nothing selected, or none available) ends the handler before the
            // question is asked.
            var executor = _Model.SelectedObj == null ? null : _Model.SelectedObj.GetExecutor();
            if (executor == null || MsgBox.ShowYesNo(this, "Are you sure you want to skip the upload of this backup?", 1) != DialogResult.Yes)
                return;
            // The agent call runs on a background thread so the window stays responsive while the
            // agent answers.
            ThreadWorker.CreateBackgroundThread(() =>
            {
                var result = executor.SkipRevisionUpload(e.Value.Guid);
                // The error box and the history reload are handed to ThreadGuiWorker.Invoke with
                // this form, so the dashboard is touched from the form rather than from the worker
                // thread.
                ThreadGuiWorker.Invoke(this, () =>
                {
                    if (!string.IsNullOrEmpty(result.Error))
                        MsgBox.ShowError(this, result.Error);
                    WithSelection(_AsyncUpdater.RetrieveBackupHistory);
                });
            }).Start();
        }

        /// <summary>
        /// A section's query runs for the server or database the dashboard shows.
        /// </summary>
        private void WithSelection(Action<InstanceAndDb> retrieve)
        {
            var selected = _Model.SelectedObj;
            // Skips the reload for no selection, for the All node and when the agent has no data
            // yet, so section queries never run without a specific target.
            if (selected != null && selected.Type != SelectedObjectType.All && selected.AgentHasData)
                retrieve(selected);
        }

        /// <summary>
        /// The agent stops listing the error; the list and the summary are fetched again.
        /// </summary>
        private void sectionLastErrors_DismissWasClicked(object sender, EventArgs e)
        {
            var error = MA.Dashboard.sectionLastErrors.GetCurrentItem();
            var selected = _Model.SelectedObj;
            var executor = selected.GetExecutor();
            if (error == null || executor == null) return;
            ThreadWorker.CreateBackgroundThread(() =>
            {
                // The error is dismissed on the agent for the selected server's name, on a
                // background thread like the skip-upload call.
                var result = executor.DismissError(selected.Instance.SqlServerInfo.Name, error);
                ThreadGuiWorker.Invoke(this, () =>
                {
                    if (!string.IsNullOrEmpty(result.Error))
                        MsgBox.ShowError(this, result.Error);
                    WithSelection(_AsyncUpdater.RetrieveErrors);
                    WithSelection(_AsyncUpdater.RetrieveSummary);
                });
            }).Start();
        }

        /// <summary>
        /// The restored revision's details: its backup and the restore task's log.
        /// </summary>
        private void sectionRestoreHistory_DetailsRequested(object sender, Args<RestoredRevision> e)
        {
            var executor = _Model.SelectedObj == null ? null : _Model.SelectedObj.GetExecutor();
            if (executor == null) return;
            // The task id, file name and revision guid all come from the clicked history row; the
            // dialog is disposed when it closes.
            using (var dialog = WizardManager.CreateRestoredRevisionDetailsForm(executor, e.Value.TaskId, e.Value.Filename, e.Value.Guid))
                dialog.ShowDialog(this);
        }

        /// <summary>
        /// The backed-up revision's details: its summary and its backup file's revisions.
        /// </summary>
        /// <summary>
        /// restore: the backup history's selected revision, restored over its database by default.
        /// </summary>
        private void sectionBackupHistory_RestoreClick(object sender, EventArgs e)
        {
            var revision = MA.Dashboard.sectionBackupHistory.SelectedRevision;
            var server = _Model.SelectedObj == null ? null : _Model.SelectedObj.Instance;
            if (revision == null || server == null) return;
            // The restore wizard is prefilled with the revision's own database and the revision
            // itself, unlike the File menu path, which passes no revision.
            Env.RunRestoreWizard(new RestoreWizardData(Env, server, revision.Database, new RestoringRevisionInfo(revision)));
        }

        /// <summary>
        /// Scheduled restore: the selected server's task is added or edited in the
        /// schedule restore wizard, deleted or run now by its agent; the list is fetched again.
        /// </summary>
        private void sectionScheduledRestoringTasks_ActionRequested(object sender, Args<ScheduledRestoreTaskWithDetails> e)
        {
            var server = _Model.SelectedObj == null ? null : _Model.SelectedObj.Instance;
            if (server == null) return;
            // Calls go straight to the server's agent executor; the Add and Edit paths use the
            // wizard instead.
            var executor = server.Agent.QueryExecutor;
            // Starts as a fresh result so the Add and Edit paths, which make no agent call, still
            // reach the error check and the list reload below.
            ServiceQueryResult result = new ServiceQueryResult();
            switch (MA.Dashboard.sectionScheduledRestoringTasks.RequestedAction)
            {
                case UserControls.MA.Dashboard.RestoreScheduleSection.RestoreTaskAction.Add:
                case UserControls.MA.Dashboard.RestoreScheduleSection.RestoreTaskAction.Edit:
                    // Add arrives with no task (e.Value null) and passes null to the wizard data;
                    // Edit passes the task being edited.
                    using (var wizard = WizardManager.CreateScheduleRestoreWizard(new ScheduleRestoreWizardData(server, e.Value == null ? null : e.Value.Task)))
                        wizard.ShowDialog(this);
                    break;
                case UserControls.MA.Dashboard.RestoreScheduleSection.RestoreTaskAction.Delete:
                    // Declining returns before the reload, so the list is fetched again only after
                    // an action was taken.
                    if (MsgBox.ShowYesNo(this, "Delete the scheduled restore task " + e.Value.Task.GetSourceText() + "?") != DialogResult.Yes) return;
                    result = executor.DeleteScheduledRestoreTask(e.Value.Task.Id);
                    break;
                case UserControls.MA.Dashboard.RestoreScheduleSection.RestoreTaskAction.Run:
                    result = executor.RunScheduledRestoreTask(e.Value.Task.Id);
                    break;
            }
            if (!string.IsNullOrEmpty(result.Error))
                MsgBox.ShowError(this, result.Error);
            // Reloads the scheduled restore tasks after every path, including after a wizard that
            // was cancelled.
            WithSelection(_AsyncUpdater.RetrieveScheduledRestoreTasks);
        }

        private void menuFileRestore_Click(object sender, EventArgs e)
        {
            var selected = Env.GetSelectedObject();
            // With a server node selected Db is null and the wizard gets an empty database name;
            // the instance is passed as it stands.
            Env.RunRestoreWizard(new RestoreWizardData(Env, selected.Instance, selected.Db != null ? selected.Db.Name : string.Empty, null));
        }

        private void menuFileRestoreManager_Click(object sender, EventArgs e)
        {
            Env.ShowRestoreManager();
        }

        private void menuFileDownload_Click(object sender, EventArgs e)
        {
            // Unlike the backup history's Download, which starts from a known uploaded revision,
            // this one lets the wizard choose the revision.
            Env.RunDownloadWizard(Wizards.Download.DownloadWizardData.ForChosenRevision(Env));
        }

        private void menuFileDownloadManager_Click(object sender, EventArgs e)
        {
            Env.ShowDownloadManager();
        }

        private void sectionBackupHistory_DetailsClick(object sender, EventArgs e)
        {
            var revision = MA.Dashboard.sectionBackupHistory.SelectedRevision;
            var executor = _Model.SelectedObj == null ? null : _Model.SelectedObj.GetExecutor();
            if (revision == null || executor == null) return;
            // Built from the selected history row's file name and guid and the selection's
            // executor; the tabbed dialog shows it under the title set below.
            var data = new RevRestoringLogData(executor, 0, revision.FileName, revision.Guid);
            using (var dialog = new TabbedDialogHost(new RevBackupDetailsModel(data)))
            {
                dialog.Text = "Backup Details";
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// The selected revision's file (on this computer: Convert is offered for a local server)
        /// in the convert wizard, that revision checked.
        /// </summary>
        private void sectionBackupHistory_ConvertClick(object sender, EventArgs e)
        {
            var revision = MA.Dashboard.sectionBackupHistory.SelectedRevision;
            if (revision != null)
                ShowConvertWizard(revision.FileName, revision.Guid);
        }

        /// <summary>
        /// The wizard asks for the revision file itself (its Browse button).
        /// </summary>
        private void menuFileConvert_Click(object sender, EventArgs e)
        {
            ShowConvertWizard(string.Empty, Guid.Empty);
        }

        /// <summary>
        /// Shared by the history's Convert button and the File menu; the wizard is modal and
        /// disposed once it closes.
        /// </summary>
        private void ShowConvertWizard(string fileName, Guid revisionId)
        {
            using (var wizard = new ConvertWizard(fileName, revisionId, string.Empty))
                wizard.ShowDialog(this);
        }

        /// <summary>
        /// Dismiss is remembered by the banner accumulator (in the user's registry), Details
        /// opens the banner's address. Login, UpgradeToAzure and CheckUpdates open what their
        /// jobs bring.
        /// </summary>
        private void Dashboard_BannerAction(object sender, BannerEventArgs e)
        {
            // The sender is always the BannerControl that raised the event; its banner supplies
            // the Id and type used below.
            var banner = ((BannerControl)sender).GetBanner();
            switch (e.Action)
            {
                case BannerAction.Dismiss:
                    // Disk-space banners are dismissed through their own accumulator method, every
                    // other banner by its Id.
                    var diskSpaceBanner = banner as DiskSpaceOverdraftDashboardBanner;
                    if (diskSpaceBanner != null)
                        _BannerAccumulator.DismissDiskSpaceBanner(diskSpaceBanner);
                    else
                        _BannerAccumulator.DismissBanner(banner.Id);
                    // Redraws from the accumulator so the dismissed banner disappears at once.
                    MA.Dashboard.ViewBanners(_BannerAccumulator.GetAllBanners());
                    break;
                case BannerAction.Url:
                    LinkOpener.Open(e.Url);
                    break;
                case BannerAction.CheckUpdates:
                    Env.Updates.ShowCheckUpdatesForm();
                    break;
                case BannerAction.Login:
                    // The portal login is given the action the accumulator maps to this banner's
                    // Id.
                    Env.LoginToCustomerPortal(BannerAccumulator.GetActionForBanner(banner.Id));
                    break;
                case BannerAction.UpgradeToAzure:
                    UpgradeToAzure();
                    break;
            }
        }

        /// <summary>
        /// Shows the dashboard for what the tree has selected.
        /// </summary>
        internal void UpdateView()
        {
            // The model must hold the new selection before the updater runs, because the updater
            // reads it to decide what to fetch.
            _Model.SetCurrentObj(Env.GetSelectedObject());
            _AsyncUpdater.UpdateView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Window settings are restored before the tree is filled, and the service state is
            // refreshed only once the tree exists.
            MainFormSettings.LoadDataFromReg(this);
            Env.FillServerTree();
            Env.RefreshServiceState();
        }

        /// <summary>
        /// Once the window is up, the nag screen of the first activated agent's account, if its
        /// state calls for one.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Only the first agent that is Active and has Features is considered; other agents
            // never bring a nag screen here.
            var agent = Env.AgentStore.AllAgents.FirstOrDefault(x => x.Status == AgentStatus.Active && x.Features != null);
            // Example: no such agent gives Unknown and no dialog; an agent on an active trial
            // gives TrialIsActive and the dialog opens.
            var mode = agent == null ? NagScreenMode.Unknown : GetNagScreenMode(agent.Features.Info);
            if (mode == NagScreenMode.Unknown) return;
            using (var form = new NagScreenForm(new NagScreenViewModel(agent, mode)))
                form.ShowDialog(this);
        }

        /// <summary>
        /// A trial in force, or one that is over and whose nag screen was not shown yet (the
        /// user's registry keeps the last one shown); a subscription over, or ending within 30
        /// days (as the agent's banner tells it). Unknown: no nag screen.
        /// </summary>
        internal static NagScreenMode GetNagScreenMode(AccountStateInfo info)
        {
            // Without a current plan nothing is shown, whatever the previous plan was.
            if (info.CurrentPlan == null)
                return NagScreenMode.Unknown;
            // Checked before the current plan, so after a trial the result is TrialIsOver or
            // Unknown, never TrialIsActive. Example: previous trial PlanId 7 and the stored last
            // trial 7 gives Unknown; any other stored value gives TrialIsOver.
            if (info.PreviousPlan != null && info.PreviousPlan.IsTrial)
                return NagScreenViewModel.LoadLastTrialFromReg() == info.PreviousPlan.PlanId ? NagScreenMode.Unknown : NagScreenMode.TrialIsOver;
            if (info.CurrentPlan.IsTrial)
                return NagScreenMode.TrialIsActive;
            // A paid plan without an end date never brings a nag screen.
            if (info.CurrentPlan.PeriodEndDate == null)
                return NagScreenMode.Unknown;
            if (info.TrialOrSubscriptionRemainingDaysCount == 0)
                return NagScreenMode.SubscriptionIsOver;
            // Example: 12 remaining days gives SubscriptionWillBeOverSoon, 30 does too, 31 gives
            // Unknown; 0 was already SubscriptionIsOver above.
            return info.TrialOrSubscriptionRemainingDaysCount <= 30 ? NagScreenMode.SubscriptionWillBeOverSoon : NagScreenMode.Unknown;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The summary timer is stopped first so it no longer fires updates while the form
            // closes.
            _AsyncUpdater.timerSummaryUpdate.Stop();
            MainFormSettings.SaveDataToReg(this);
            // The agent list is saved on every close, so changes made in wizards this session
            // persist.
            Env.AgentStore.Save();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The informer's links; activation, the account's status, updates and the site come
        /// with their jobs.
        /// </summary>
        private void linkDoAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Links tagged with anything other than a LinkAction are ignored.
            if (!(e.Link.Tag is LinkAction)) return;
            switch ((LinkAction)e.Link.Tag)
            {
                case LinkAction.StartService:
                    Env.ControlLocalAgent(true);
                    break;
                case LinkAction.AddInstance:
                    RegisterSqlServer();
                    break;
                case LinkAction.UpdateSpSet:
                    // With a database or nothing selected Instance may be null, and UpdateSpSet
                    // then returns without opening its form.
                    UpdateSpSet(Env.GetSelectedObject().Instance);
                    break;
                case LinkAction.Activate:
                    Activate(Env.GetSelectedAgent());
                    break;
                case LinkAction.CheckUpdates:
                    Env.Updates.ShowCheckUpdatesForm();
                    break;
                case LinkAction.UpdateAccountStatus:
                    Env.UpdateAccountStatus(true, true);
                    break;
            }
        }

        /// <summary>
        /// A server's context menu offers what can be done with it; starting and stopping apply
        /// to this machine's agent. The actions of later jobs come with them.
        /// </summary>
        private void treeInstances_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right-click on a database node opens the database menu; left clicks on any node
            // fall through to the early return below.
            if (e.Button == MouseButtons.Right && e.Node.Tag is DatabaseItem)
            {
                ShowDatabaseMenu(e.Node, e.Location);
                return;
            }
            var server = e.Node.Tag as SqlServerItem;
            if (e.Button != MouseButtons.Right || server == null) return;
            // Selecting the node here makes SelectedNode the server that
            // menuTreeServer_ItemClicked reads, and also fires AfterSelect, which switches the
            // dashboard to it.
            MA.instancesControl.treeInstances.SelectedNode = e.Node;
            // Scheduling needs an activated agent.
            menuTreeServerSchedule.Enabled = server.Agent != null && server.Agent.Status == AgentStatus.Active;
            // Running a schedule also needs at least one scheduled group; this guarantees
            // ScheduledBackupTasks[0] exists when the item is clicked.
            menuTreeServerRunSchedule.Enabled = menuTreeServerSchedule.Enabled && server.ScheduledBackupTasks != null && server.ScheduledBackupTasks.Length > 0;
            bool local = server.Agent != null && server.Agent.IsLocalServer;
            // Start and Stop only touch this machine's agent: Start when it is stopped, Stop when
            // it is active or not yet activated.
            menuTreeServerStart.Enabled = local && server.Agent.Status == AgentStatus.Stopped;
            menuTreeServerStop.Enabled = local && (server.Agent.Status == AgentStatus.Active || server.Agent.Status == AgentStatus.NotActivated);
            // Edit, Reactivate, Restore and Backup all need a server whose agent can run queries.
            menuTreeServerEdit.Enabled = server.CanExecuteQueries();
            menuTreeServerReactivate.Enabled = server.CanExecuteQueries();
            menuTreeServerRestore.Enabled = server.CanExecuteQueries();
            menuTreeServerBackup.Enabled = server.CanExecuteQueries();
            menuTreeServer.Show(MA.instancesControl.treeInstances, e.Location);
        }

        private void menuTreeServer_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Under Mono a menu whose item opens a dialog stays on the screen until it is closed.
            menuTreeServer.Close();
            TreeNode node = MA.instancesControl.treeInstances.SelectedNode;
            menuTreeServer.Close();
            // An item whose Tag is not a DashboardTreeServerAction becomes Unknown, which no case
            // handles, so nothing happens.
            switch (e.ClickedItem.Tag is DashboardTreeServerAction ? (DashboardTreeServerAction)e.ClickedItem.Tag : DashboardTreeServerAction.Unknown)
            {
                case DashboardTreeServerAction.Backup:
                    ShowBackupWizard((SqlServerItem)node.Tag, null);
                    break;
                case DashboardTreeServerAction.Start:
                    Env.ControlLocalAgent(true);
                    break;
                case DashboardTreeServerAction.Stop:
                    Env.ControlLocalAgent(false);
                    break;
                case DashboardTreeServerAction.Refresh:
                    // Refresh reloads both the service state and the clicked server's databases;
                    // the reload is skipped when no node is selected.
                    Env.RefreshServiceState();
                    if (node != null)
                        Env.RetrieveDatabases(node, string.Empty);
                    break;
                case DashboardTreeServerAction.EditRegistration:
                    EditRegistration((SqlServerItem)node.Tag);
                    break;
                case DashboardTreeServerAction.DeleteRegistration:
                    DeleteRegistration((SqlServerItem)node.Tag);
                    break;
                case DashboardTreeServerAction.Reactivate:
                    Activate(((SqlServerItem)node.Tag).Agent);
                    break;
                case DashboardTreeServerAction.AddSchedule:
                    ScheduleBackup((SqlServerItem)node.Tag, 0, null);
                    break;
                case DashboardTreeServerAction.RunScheduledBackup:
                    var server = (SqlServerItem)node.Tag;
                    // Runs the schedule the dashboard section has selected, else the server's
                    // first group; the menu item is enabled only when that list is non-empty.
                    var group = MA.Dashboard.scheduleSection.GetCurrentGroup() ?? server.ScheduledBackupTasks[0];
                    // -1 as the database id is passed whenever a whole group is run, here and from
                    // the schedule section; the database menu passes a real BackupDatabaseId
                    // instead.
                    RunScheduledBackup(server, group.Id, -1);
                    break;
                case DashboardTreeServerAction.Restore:
                    Env.RunRestoreWizard(new RestoreWizardData(Env, (SqlServerItem)node.Tag, string.Empty, null));
                    break;
            }
        }

        // Schedule backups

        /// <summary>
        /// The Schedule Backup wizard for a new schedule (groupId 0) or the agent's; afterwards
        /// the notification options or a full backup of its databases, where the last page asked.
        /// </summary>
        private void ScheduleBackup(SqlServerItem server, int groupId, string database)
        {
            // The data object outlives the wizard because its RunFullBackupNow, ScheduleGroupId
            // and ModifyNotificationSettings are read after it closes.
            var data = new ScheduleWizardData(server, groupId, database);
            using (var wizard = WizardManager.CreateScheduleWizard(data))
                if (wizard.ShowDialog(this) != DialogResult.OK)
                    return;
            // A cancelled wizard has already returned, so everything below runs only after OK.
            if (data.RunFullBackupNow)
            {
                var group = data.QueryExecutor.GetScheduleById(data.ScheduleGroupId, false);
                // If loading the schedule failed, that failed result is the one shown; otherwise
                // the group is run now and its result shown.
                var result = string.IsNullOrEmpty(group.Error) ? data.QueryExecutor.RunScheduledBackup(new RunBackupNowData(server, group.Value).CreateSettings()) : group;
                if (!string.IsNullOrEmpty(result.Error))
                    MsgBox.ShowError(this, result.Error);
            }
            // The options dialog opens on the Notifications tab, after any full backup has been
            // started.
            if (data.ModifyNotificationSettings)
                Env.ShowOptions(server, AgentOptionTab.Notifications);
            // The tree is refilled and the server reselected so the new or changed schedule
            // appears.
            ShowServers(server);
        }

        private void RunScheduledBackup(SqlServerItem server, int groupId, int databaseId)
        {
            using (var wizard = WizardManager.CreateRunScheduleBackupWizard(new RunBackupNowData(server, groupId, databaseId)))
                wizard.ShowDialog(this);
        }

        /// <summary>
        /// The scheduled-backups section's actions on its selected schedule.
        /// </summary>
        private void scheduleSection_ActionRequested(object sender, Args<ScheduleGroup> e)
        {
            var server = _Model.SelectedObj == null ? null : _Model.SelectedObj.Instance;
            // All schedule actions need the selected server's agent to be Active; otherwise the
            // click is ignored.
            if (server == null || server.Agent == null || server.Agent.Status != AgentStatus.Active) return;
            var executor = server.Agent.QueryExecutor;
            // Edit and Run return before the error check; every action that reaches it assigns the
            // result.
            ServiceQueryResult result = null;
            switch (MA.Dashboard.scheduleSection.RequestedAction)
            {
                case ScheduleSection.ScheduleAction.Edit:
                    ScheduleBackup(server, e.Value.Id, null);
                    return;
                case ScheduleSection.ScheduleAction.Run:
                    RunScheduledBackup(server, e.Value.Id, -1);
                    return;
                case ScheduleSection.ScheduleAction.Enable:
                case ScheduleSection.ScheduleAction.Disable:
                    // Enable and Disable share one call; the flag is true only for Enable.
                    result = executor.EnableSchedule(e.Value.Id, MA.Dashboard.scheduleSection.RequestedAction == ScheduleSection.ScheduleAction.Enable);
                    break;
                case ScheduleSection.ScheduleAction.Delete:
                    // The question names the group's databases joined by commas, e.g. "Sales, HR";
                    // declining returns with no change.
                    if (MsgBox.ShowYesNo(this, "Do you want to delete the backup schedule of " + string.Join(", ", System.Linq.Enumerable.Select(e.Value.Databases, x => x.DatabaseName)) + "?") != DialogResult.Yes)
                        return;
                    result = executor.DeleteSchedule(e.Value.Id);
                    break;
            }
            if (!string.IsNullOrEmpty(result.Error))
                MsgBox.ShowError(this, result.Error);
            // The whole tree is refilled because a schedule change alters what the server's nodes
            // show.
            ShowServers(server);
        }

        /// <summary>
        /// A database the agent has history of and the server no longer lists can be forgotten or
        /// created anew; a database is scheduled, or its schedule edited or run.
        /// </summary>
        private void ShowDatabaseMenu(TreeNode node, System.Drawing.Point location)
        {
            var database = (DatabaseItem)node.Tag;
            // A parent that is not a server gives null here, which leaves canQuery false and the
            // schedule items disabled.
            var server = node.Parent.Tag as SqlServerItem;
            MA.instancesControl.treeInstances.SelectedNode = node;
            bool canQuery = server != null && server.CanExecuteQueries();
            // Deleting from history and making active are offered only for a database marked
            // IsNotExists on a server that can run queries.
            menuTreeDbDeleteFromHistory.Enabled = menuTreeDbMakeActive.Enabled = canQuery && database.IsNotExists;
            // Schedule backups: the agent must be activated.
            menuTreeDbSchedule.Enabled = server != null && server.Agent != null && server.Agent.Status == AgentStatus.Active;
            // Running a schedule is offered only when scheduling is allowed and this database has
            // a schedule.
            menuTreeDbRunSchedule.Enabled = menuTreeDbSchedule.Enabled && database.HasSchedule;
            menuTreeDbRestore.Enabled = canQuery;
            // Backing up is the reverse of the two history items: only databases that still exist.
            menuTreeDbBackup.Enabled = canQuery && !database.IsNotExists;
            menuTreeDb.Show(MA.instancesControl.treeInstances, location);
        }

        private void menuTreeDb_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            menuTreeDb.Close();
            TreeNode node = MA.instancesControl.treeInstances.SelectedNode;
            // A selection that is not a database node (e.g. lost while the menu was open) ends the
            // handler.
            var database = node == null ? null : node.Tag as DatabaseItem;
            if (database == null) return;
            // The parent is cast without a check: a database node's parent is expected to be a
            // server node.
            var server = (SqlServerItem)node.Parent.Tag;
            var executor = server.Agent.QueryExecutor;
            ServiceQueryResult result;
            // An item whose Tag is not a DashboardTreeDbAction maps to Unknown and the default
            // case returns; the result is read only after the two agent-call cases.
            switch (e.ClickedItem.Tag is DashboardTreeDbAction ? (DashboardTreeDbAction)e.ClickedItem.Tag : DashboardTreeDbAction.Unknown)
            {
                case DashboardTreeDbAction.Backup:
                    ShowBackupWizard(server, database.Name);
                    return;
                case DashboardTreeDbAction.DeleteFromHistory:
                    // The menu is hidden before the question so it does not stay on screen behind
                    // the message box.
                    menuTreeDb.Hide();
                    if (MsgBox.ShowYesNo(this, string.Format("Delete the backup history of database {0}?", database.Name)) != DialogResult.Yes) return;
                    result = executor.DeleteFromHistory(server.SqlServerInfo.Name, database.Name);
                    break;
                case DashboardTreeDbAction.MakeActive:
                    result = executor.MakeActive(server.SqlServerInfo.Name, database.Name);
                    break;
                case DashboardTreeDbAction.AddEditSchedule:
                    ScheduleBackup(server, database.ScheduleGroupId, database.Name);
                    return;
                case DashboardTreeDbAction.RunScheduledBackup:
                    RunScheduledBackup(server, database.ScheduleGroupId, database.BackupDatabaseId);
                    return;
                case DashboardTreeDbAction.Restore:
                    Env.RunRestoreWizard(new RestoreWizardData(Env, server, database.Name, null));
                    return;
                default:
                    return;
            }
            if (!string.IsNullOrEmpty(result.Error))
                MsgBox.ShowError(this, result.Error);
            // Only the parent server's databases are reloaded, with the acted-on database's name,
            // instead of refilling the whole tree.
            Env.RetrieveDatabases(node.Parent, database.Name);
        }

        /// <summary>
        /// Backup Database for the server (and database) given; the server's databases are listed
        /// again (the agent's list names the one backed up) and the dashboard shows the revision.
        /// </summary>
        private void ShowBackupWizard(SqlServerItem server, string databaseName)
        {
            // Both context menus are hidden before the modal wizard, whichever menu opened it.
            menuTreeServer.Hide();
            menuTreeDb.Hide();
            var data = new BackupWizardData(Env, Env.AgentStore, server, databaseName);
            using (var wizard = WizardManager.CreateBackupWizard(data))
                wizard.ShowDialog(this);
            // Nodes are matched by reference to the server the wizard worked on, and only when the
            // wizard got connection settings.
            foreach (TreeNode node in MA.instancesControl.treeInstances.Nodes)
                if (node.Tag == data.SqlServerActor && data.ConnectionSettings != null)
                    Env.RetrieveDatabases(node, data.ConnectionSettings.Database);
            // Reloads the dashboard even after a cancelled wizard.
            UpdateView();
        }

        private void menuFileBackup_Click(object sender, EventArgs e)
        {
            var selected = Env.GetSelectedObject();
            ShowBackupWizard(selected.Instance, selected.Db == null ? null : selected.Db.Name);
        }

        /// <summary>
        /// A registered server joins the tree with its databases.
        /// </summary>
        private void RegisterSqlServer()
        {
            // Both the wizard data and the wizard are disposed; RegisteredServer is read before
            // that, inside the block.
            using (var data = new RegisterSqlServerWizardData(Env.AgentStore))
            using (var wizard = WizardManager.CreateRegisterSqlServerWizard(data))
            {
                wizard.ShowDialog(this);
                // A cancelled or failed registration leaves RegisteredServer null and the tree
                // untouched.
                if (data.RegisteredServer != null)
                    ShowServers(data.RegisteredServer);
            }
        }

        private void EditRegistration(SqlServerItem server)
        {
            // The flag is copied out so the edit form is disposed before the schedule wizard opens
            // another modal dialog.
            bool runScheduleWizard;
            using (var form = new EditRegistrationForm(server.SqlServerInfo, server.Agent))
            {
                if (form.ShowDialog(this) != DialogResult.OK) return;
                runScheduleWizard = form.NeedRunScheduleWizard;
            }
            // The store is saved only after OK, then the tree is refilled with the edited server
            // selected.
            Env.AgentStore.Save();
            ShowServers(server);
            if (runScheduleWizard)
                ScheduleBackup(server, 0, null);
        }

        private void DeleteRegistration(SqlServerItem server)
        {
            using (var wizard = WizardManager.CreateDeleteSqlServerWizard(new DeleteSqlServerWizardData(server, Env.AgentStore)))
                wizard.ShowDialog(this);
            // The updater forgets the server before the tree is refilled, whether or not the
            // wizard deleted it.
            _AsyncUpdater.ForgetServer(server);
            // Null selects no server node, as node Tags are matched by reference to it.
            ShowServers(null);
        }

        private void UpdateSpSet(SqlServerItem server)
        {
            if (server == null) return;
            using (var form = new SpSetUpdateForm(server, SpSetVersionController.GetCurentVersion()))
                form.ShowDialog(this);
            // The service state is refreshed after the update form closes, however it closed.
            Env.RefreshServiceState();
        }

        /// <summary>
        /// Fills the tree anew and selects the server given, with its databases.
        /// </summary>
        private void ShowServers(SqlServerItem selected)
        {
            Env.FillServerTree();
            // Tags are compared by reference, so the server passed must be the same object the
            // refilled tree holds.
            foreach (TreeNode node in MA.instancesControl.treeInstances.Nodes)
            {
                if (node.Tag != selected) continue;
                MA.instancesControl.treeInstances.SelectedNode = node;
                Env.RetrieveDatabases(node, string.Empty);
            }
            // Runs even when no node matched, so the dashboard follows whatever the tree now
            // selects.
            UpdateView();
        }

        private void menuFileRegister_Click(object sender, EventArgs e)
        {
            RegisterSqlServer();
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

        /// <summary>
        /// The agent asks the vendor's service; the tree then shows the state it answers. The
        /// account signed in to becomes this console's master data (deactivating the account
        /// clears it).
        /// </summary>
        private void Activate(AgentWrapper agent)
        {
            // Nothing opens for no agent or one that cannot run queries.
            if (agent == null || !agent.CanExecuteQueries()) return;
            var data = new ActivateWizardData();
            using (var wizard = WizardManager.CreateActivateWizard(data, agent))
                wizard.ShowDialog(this);
            // The account status is refreshed even when the wizard was cancelled.
            Env.UpdateAccountStatus(true, true);
            // The master data is written only after an activation with no error, an email entered,
            // and a non-zero AccountId on the agent's versions.
            if (data.ErrorMessage != null || string.IsNullOrEmpty(data.Email) || agent.Versions == null || agent.Versions.AccountId == 0) return;
            // The AccountId goes under the user's registry key; the key is disposed after the
            // single write.
            using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
                RegistryWorker.Instance.SetValue(key, "AccountId", agent.Versions.AccountId);
            // The store is saved right after the master data is set so it persists without waiting
            // for closing.
            AgentListStore.SetMasterData(agent.Versions.AccountId, data.Email);
            Env.AgentStore.Save();
        }

        private void menuAgentActivate_Click(object sender, EventArgs e)
        {
            Activate(Env.GetSelectedAgent());
        }

        /// <summary>
        /// The agent of the selection leaves its account; the tree then shows it not activated.
        /// </summary>
        private void menuAgentDeactivate_Click(object sender, EventArgs e)
        {
            var agent = Env.GetSelectedAgent();
            if (agent == null || !agent.CanExecuteQueries()) return;
            using (var wizard = WizardManager.CreateDeactivateWizard(Env, agent))
                wizard.ShowDialog(this);
            Env.UpdateAccountStatus(true, true);
        }

        /// <summary>
        /// The plan of the selected server's agent (else of the first active agent's server)
        /// moves to the new storage servers; billing answers.
        /// </summary>
        private void UpgradeToAzure()
        {
            // With no server selected, the first registered server whose agent is Active is used;
            // none at all ends the method.
            var server = Env.GetSelectedObject().Instance ?? Env.AgentStore.GetSqlServers().FirstOrDefault(x => x.Agent.Status == AgentStatus.Active);
            if (server == null || !server.CanExecuteQueries()) return;
            using (var wizard = WizardManager.CreateUpgradeToAzure(new UpgrageToAzureData(Env, server)))
                wizard.ShowDialog(this);
            Env.UpdateAccountStatus(true, true);
        }

        private void menuHelpCheckUpdates_Click(object sender, EventArgs e)
        {
            Env.Updates.ShowCheckUpdatesForm();
        }

        /// <summary>
        /// The account of the selected server's agent (else this machine's).
        /// </summary>
        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            // The About form gets the selected agent, which may be null when nothing is selected.
            using (var form = new AboutForm(Env.GetSelectedAgent()))
                form.ShowDialog(this);
        }

        private void menuAgentOptions_Click(object sender, EventArgs e)
        {
            // The options dialog opens on the Authentication tab here, whereas the schedule wizard
            // opens it on Notifications.
            var server = Env.GetSelectedObject().Instance;
            if (server != null)
                Env.ShowOptions(server, AgentOptionTab.Authentication);
        }

        // Files backup and files download

        private void menuFilesBackupSettings_Click(object sender, EventArgs e)
        {
            // File backup settings need a selected server; with nothing selected the menu item
            // does nothing.
            var server = Env.GetSelectedObject().Instance;
            if (server == null)
                return;
            using (var wizard = WizardManager.CreateFileBackupSettingsWizard(new SetupFilesBackupWizardData(Env, server)))
                wizard.ShowDialog(this);
        }

        private void menuFilesBackupStatus_Click(object sender, EventArgs e)
        {
            var server = Env.GetSelectedObject().Instance;
            if (server == null)
                return;
            using (var form = new FileBackupStatusForm(server))
                form.ShowDialog(this);
        }

        /// <summary>
        /// A download the wizard started is followed in the File Download Status window.
        /// </summary>
        private void menuFilesDownload_Click(object sender, EventArgs e)
        {
            var server = Env.GetSelectedObject().Instance;
            if (server == null)
                return;
            // The data is kept after the wizard because its DownloadActor, read after OK, names
            // the server whose status window opens.
            var data = new DownloadFilesWizardData(Env.AgentStore, server);
            using (var wizard = WizardManager.CreateDownloadFilesWizard(data))
                if (wizard.ShowDialog(this) != DialogResult.OK)
                    return;
            // The status window is for the wizard's DownloadActor, which need not be the server
            // selected before.
            ShowFileDownloadStatus(data.DownloadActor);
        }

        private void menuFilesDownloadStatus_Click(object sender, EventArgs e)
        {
            var server = Env.GetSelectedObject().Instance;
            if (server != null)
                ShowFileDownloadStatus(server);
        }

        /// <summary>
        /// Shared by the download wizard's follow-up and the status menu item; the form gets the
        /// whole agent store along with the server.
        /// </summary>
        private void ShowFileDownloadStatus(SqlServerItem server)
        {
            using (var form = new FileDownloadStatusForm(Env.AgentStore, server))
                form.ShowDialog(this);
        }

        /// <summary>
        /// upload: the FTP servers the active agents upload to.
        /// </summary>
        private void menuAgentUploadLocations_Click(object sender, EventArgs e)
        {
            // Needs no selection: the form is given the whole agent store rather than one server.
            using (var form = new UploadProvidersForm(Env.AgentStore))
                form.ShowDialog(this);
        }
    }
}
