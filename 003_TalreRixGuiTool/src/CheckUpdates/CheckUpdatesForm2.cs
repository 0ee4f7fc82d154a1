/*
 * Runs the update check on a worker thread when the dialog opens, unless a caller already ran it,
 * and then lists what needs updating from the checker's results. Install now turns those results
 * into an ordered task list and hands it to a fresh Updater. That Updater's events are marshalled
 * back to the GUI thread, where they drive the status line, the progress bar and the final
 * outcome. The dialog closes with OK only once the download succeeded; closing it any other way
 * while an Updater exists aborts that Updater.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.CheckUpdates
{
    /// <summary>
    /// Shows what the update check found and, on "Install now", downloads the new version's setup
    /// (Updater) and updates the remote agents. ShowDialog runs the check first; after a silent
    /// check ShowDialog_ReadyToInstall shows its result at once. The dialog ends with OK once the
    /// updates ran; SetupFileName is then the local setup to run after the program closes.
    /// </summary>
    partial class CheckUpdatesForm2 : Form
    {
        readonly UpdateChecker _Checker;
        readonly AgentListStore _AgentsStore;
        /// <summary>
        /// Null until Install now is first clicked; each click replaces it, and OnFormClosing and
        /// OnUpdatesCompleted read the current one.
        /// </summary>
        Updater _Updater;
        /// <summary>
        /// Set before the dialog is shown by ShowDialog_ReadyToInstall, so OnShown skips the check,
        /// or set on the GUI thread once the background check ends.
        /// </summary>
        bool _CheckDone;

        /// <summary>
        /// Stays null unless the Updater reports a pending local setup, so a caller that gets OK
        /// must still test it or InstallUpdatesNow.
        /// </summary>
        public string SetupFileName { get; private set; }
        public bool InstallUpdatesNow { get; private set; }

        public CheckUpdatesForm2(string serviceUrl, Guid componentId, UpdateChecker checker, AgentListStore agentsStore)
        {
            InitializeComponent();
            _Checker = checker;
            _AgentsStore = agentsStore;
            Text = AppInfo.Name + " - Check for Updates";
        }

        /// <summary>
        /// The check has already run (silently) and found updates.
        /// </summary>
        public DialogResult ShowDialog_ReadyToInstall(IWin32Window owner)
        {
            // Must come before ShowDialog: OnShown fires inside ShowDialog and would otherwise
            // start a second check.
            _CheckDone = true;
            ShowResults();
            return ShowDialog(owner);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_CheckDone)
                return;

            labelSummary.Text = "Checking for updates...";
            btnInstall.Enabled = false;
            // The check runs off the GUI thread and Install now stays disabled meanwhile; if the
            // check throws, the button remains disabled and the summary holds the error.
            ThreadWorker.CreateBackgroundThread(() =>
            {
                string error = null;
                try
                {
                    _Checker.DoIt(true);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                // Controls may be touched only on the GUI thread, so both outcomes are applied
                // through ThreadGuiWorker.Invoke.
                ThreadGuiWorker.Invoke(this, () =>
                {
                    _CheckDone = true;
                    if (error != null)
                        labelSummary.Text = "Could not check for updates: " + error;
                    else
                        ShowResults();
                });
            }).Start();
        }

        void ShowResults()
        {
            // Cleared first so a repeat call does not duplicate rows; when no update is needed the
            // list stays empty.
            listItems.Items.Clear();
            if (!_Checker.NeedUpdate)
            {
                labelSummary.Text = string.Format("You have the latest version of {0}.", AppInfo.Name);
                btnInstall.Enabled = false;
                return;
            }

            labelSummary.Text = _Checker.Summary;
            foreach (UpdateInfoItem item in _Checker.ResultInterpreter.GetResults())
                listItems.Items.Add(string.Format("{0} ({1})", item.Title, item.InstalledVersion));
            btnInstall.Enabled = true;
        }

        /// <summary>
        /// The new version's setup is downloaded first; then each remote agent is updated, and
        /// the local installation is marked for setup after the program closes.
        /// </summary>
        List<UpdateTask> CreateTasks()
        {
            var tasks = new List<UpdateTask>();
            // The download task is always first in the list, whatever the results hold.
            tasks.Add(new UpdateTask
            {
                TaskType = TaskType.DownloadNewVersion,
                AgentNewVersionURL = _Checker.ResultInterpreter.NewVersionInfo.NewAgentVersionURL,
                PasswordZip = _Checker.Password
            });

            bool local = false;
            // Each remote result gets its own task, while any number of local results collapse
            // into one LocalUpdate added last. For results [local, remote A, remote B, local] the
            // list is Download, Remote A, Remote B, Local.
            foreach (UpdateInfoItem item in _Checker.ResultInterpreter.GetResults())
            {
                if (!item.IsRemote)
                {
                    local = true;
                    continue;
                }
                // The connection string comes from the matching agent's first SQL Server; it is
                // null when no agent matches or the agent has no SQL Servers.
                AgentWrapper agent = _AgentsStore.FindTheSameAgent(item.Host);
                tasks.Add(new UpdateTask
                {
                    TaskType = TaskType.RemoteUpdate,
                    UpdateItem = item,
                    ConnectionString = agent != null && agent.SqlServers.Count > 0
                        ? ConnectionStringBuilder.GetConnectionString(agent.SqlServers[0].SqlServerInfo) : null
                });
            }
            if (local)
                tasks.Add(new UpdateTask { TaskType = TaskType.LocalUpdate });
            return tasks;
        }

        void btnInstall_Click(object sender, EventArgs e)
        {
            btnInstall.Enabled = false;
            progressBar.Value = 0;
            _Updater = new Updater();
            // Each handler does its work on the GUI thread through ThreadGuiWorker.Invoke.
            _Updater.TaskStateChanged += (s, args) => ThreadGuiWorker.Invoke(this, () => ShowTaskState(args.Task));
            // ProgressBar.Value throws outside its 0 to 100 range, so the percentage is clamped:
            // 120 shows as 100 and -5 as 0.
            _Updater.ProgressChanged += (s, args) => ThreadGuiWorker.Invoke(this, () => progressBar.Value = Math.Max(0, Math.Min(100, args.ProgressPercentage)));
            _Updater.UpdatesCompleted += (s, args) => ThreadGuiWorker.Invoke(this, OnUpdatesCompleted);
            _Updater.StartUpdate(CreateTasks());
        }

        void ShowTaskState(UpdateTask task)
        {
            string what;
            switch (task.Action)
            {
                case TaskAction.DownloadInstaller: what = "Downloading the new version"; break;
                case TaskAction.ExtractInstaller: what = "Extracting the setup file"; break;
                case TaskAction.UploadInstaller: what = "Uploading the setup to " + task.UpdateItem.Host; break;
                // A task with no UpdateItem, such as the local update, reads just "Installing the
                // update".
                default: what = "Installing the update" + (task.UpdateItem != null ? " on " + task.UpdateItem.Host : string.Empty); break;
            }
            // Failed appends the exception message if there is one, Success appends ": done.", and
            // any other status shows the action followed by "...".
            if (task.Status == TaskStatus.Failed)
                labelStatus.Text = what + " failed: " + (task.Error != null ? task.Error.Message : string.Empty);
            else if (task.Status == TaskStatus.Success)
                labelStatus.Text = what + ": done.";
            else
                labelStatus.Text = what + "...";
        }

        void OnUpdatesCompleted()
        {
            if (!_Updater.UpdateDownloadSuccess)
            {
                // The failed task's text stays in the status line; the user may try again.
                btnInstall.Enabled = true;
                return;
            }

            // With no pending local setup the dialog still ends with OK, and SetupFileName stays
            // null.
            if (_Updater.NeedSetupLocalUpdate)
            {
                SetupFileName = _Updater.SetupFileName;
                InstallUpdatesNow = true;
            }
            // Setting DialogResult closes the modal dialog; OnFormClosing then sees OK and does
            // not abort.
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing by Close, Esc or the title bar without OK aborts any existing Updater; if
            // Install was never clicked, _Updater is null and nothing is aborted.
            if (_Updater != null && DialogResult != DialogResult.OK)
                _Updater.AbortOperation();
            base.OnFormClosing(e);
        }
    }
}
