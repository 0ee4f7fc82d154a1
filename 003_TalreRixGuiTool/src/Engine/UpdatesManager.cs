/*
 * Runs product-update checks for the GUI tool and later launches the chosen setup package through
 * msiexec. A check runs either on demand in a dialog, or silently once per instance on a
 * background thread whose result is handed back to _ParentForm. Both paths build an UpdateChecker
 * seeded with versions from the registered agents plus one console entry. A dialog that returns OK
 * stores its setup file in _SetupFileName and may close the main form. InstallUpdates then runs
 * that stored file, so it must come after a check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using TalreRix.GuiTool.CheckUpdates;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Engine
{
    class UpdatesManager
    {
        #region Data

        /// <summary>
        /// Static, so one lock is shared by every instance; it only guards the test-and-set of
        /// SilentCheckWasExecuted, so two racing calls cannot both start a thread.
        /// </summary>
        static readonly object _Locker = new object();
        delegate void VoidDel();

        readonly Form _ParentForm;
        readonly AgentListStore _AgentsStore;
        readonly string ServiceUrl;
        readonly Guid ComponentId;

        Thread threadCheckUpdates;
        UpdateChecker UpdatesChecker;
        /// <summary>
        /// Set only when an update dialog returns OK; a non-empty value is what makes
        /// NeedInstallUpdates true.
        /// </summary>
        string _SetupFileName;
        bool SilentCheckWasExecuted;

        #endregion Data

        public UpdatesManager(Form mainForm, AgentListStore agentsStore, string serviceUrl, Guid componentId)
        {
            _AgentsStore = agentsStore;
            _ParentForm = mainForm;
            ServiceUrl = serviceUrl;
            ComponentId = componentId;
        }

        public void ShowCheckUpdatesForm()
        {
            TryDo(delegate
            {
                UpdateChecker checker = CreateUpdateChecker();

                using (CheckUpdatesForm2 checkUpdatesForm = new CheckUpdatesForm2(ServiceUrl, ComponentId, checker, _AgentsStore))
                {
                    // Cancelling leaves any previously stored setup file in place.
                    if (checkUpdatesForm.ShowDialog() != DialogResult.OK)
                        return;

                    _SetupFileName = checkUpdatesForm.SetupFileName;

                    // Closing the main form does not install anything itself; InstallUpdates must
                    // be called afterwards with the stored file.
                    if (checkUpdatesForm.InstallUpdatesNow)
                        _ParentForm.Close();
                }
            });
        }

        public void SilentCheckUpdates()
        {
            // The flag is set before the thread starts, so a failure in CreateUpdateChecker still
            // prevents any later silent attempt on this instance.
            lock (_Locker)
            {
                if (SilentCheckWasExecuted)
                    return;

                SilentCheckWasExecuted = true;
            }

            TryDo(delegate
            {
                // Kept in a field because both the background thread and the UI-side completion
                // handler read it.
                UpdatesChecker = CreateUpdateChecker();

                threadCheckUpdates = ThreadWorker.CreateBackgroundThread(new ThreadStart(check_updates_func));
                threadCheckUpdates.Start();
            }); 
        }

        private UpdateChecker CreateUpdateChecker()
        {
            UpdateChecker checker = new UpdateChecker(ECheckUpdateFrequency.Daily,
                EUpdateCheckType.SilentCheck, ServiceUrl, ComponentId);

            List<Component2Version> versions = GetProductsVersions();

            checker.ResultInterpreter.SetVersions(versions);

            return checker;
        }

        private List<Component2Version> GetProductsVersions()
        {
            List<Component2Version> versions = new List<Component2Version>();

            Component2Version consoleVersion = null;

            // Agents with no Versions or no SQL servers are skipped. For two remote agents and one
            // local one, the list becomes [remote1, remote2, local]. With no usable local agent,
            // CreateForConsole is appended instead, so the console entry is always last and
            // appears once.
            foreach (AgentWrapper agent in _AgentsStore.RegisteredAgents)
            {
                if (agent == null || agent.Versions == null
                    || agent.SqlServers == null ||  agent.SqlServers.Count == 0)
                    continue;

                // If several agents report IsLocalServer, only the last one is kept.
                if (agent.IsLocalServer)
                    consoleVersion = Component2Version.CreateForAgent(agent);
                else
                    versions.Add(Component2Version.CreateForAgent(agent));
            }

            if (consoleVersion != null)
                versions.Add(consoleVersion);
            else
                versions.Add(Component2Version.CreateForConsole());

            return versions;
        }

        private void check_updates_func()
        {
            if (_ParentForm == null)
                return;

            // Any exception from DoIt ends the thread quietly: no dialog is shown and
            // on_finish_updates_check is not reached.
            try
            {
                if (UpdatesChecker != null)
                    UpdatesChecker.DoIt(true);
            }
            catch
            {
                return;
            }

            // The check ran off the UI thread, so the dialog work is passed through
            // ThreadGuiWorker.Invoke with _ParentForm.
            ThreadGuiWorker.Invoke(_ParentForm,
              new MethodInvoker(on_finish_updates_check));
        }

        private void on_finish_updates_check()
        {
            if (UpdatesChecker == null)
                return;

            if (UpdatesChecker.NeedUpdate)
            {
                using (CheckUpdatesForm2 checkUpdatesForm = 
                    new CheckUpdatesForm2(ServiceUrl, ComponentId, UpdatesChecker, _AgentsStore))
                {
                    // Here the dialog is shown owned by _ParentForm in its ready-to-install mode,
                    // unlike the plain ShowDialog in ShowCheckUpdatesForm.
                    if (checkUpdatesForm.ShowDialog_ReadyToInstall(_ParentForm) != DialogResult.OK)
                        return;

                    _SetupFileName = checkUpdatesForm.SetupFileName;

                    if (checkUpdatesForm.InstallUpdatesNow)
                        _ParentForm.Close();
                }
            }
        }

        private void UpdateSoftware(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;

            Process process = new Process();
            process.StartInfo.FileName = "msiexec.exe";
            process.StartInfo.WorkingDirectory = Path.GetTempPath();
            // The path is quoted so spaces survive; /qb gives msiexec basic UI, and RUN_CONSOLE=1
            // is passed to the package as a property.
            process.StartInfo.Arguments = string.Format("/i \"{0}\" /qb RUN_CONSOLE=1", filename);
            process.StartInfo.UseShellExecute = false;
            process.Start();
        }

        internal bool NeedInstallUpdates { get { return !string.IsNullOrEmpty(_SetupFileName); } }

        internal void InstallUpdates()
        {
            if (!NeedInstallUpdates)
                return;

            // Where no msiexec can run the setup (Mono), starting it throws: shown like any other failure here.
            TryDo(delegate { UpdateSoftware(_SetupFileName); });
        }

        /// <summary>
        /// Exceptions never escape; each one is reported in a message box with an empty caption.
        /// </summary>
        private void TryDo(VoidDel del)
        {
            try {
              del();
            }
            catch (Exception exc) {
              // After the main form has closed (InstallUpdates) the box has no owner.
              MsgBox.ShowException(_ParentForm != null && _ParentForm.IsDisposed ? null : _ParentForm, string.Empty, exc);
            }
        }
    }
}
