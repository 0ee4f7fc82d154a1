/*
 * Runs a list of update tasks on a background thread: it downloads a zipped installer, extracts it
 * to the temp folder and pushes it to a remote host to install, raising task-state, progress and
 * completion events along the way. StartUpdate walks the tasks in order. A failed download ends
 * the run, while a failed remote install is recorded on its task and the loop goes on. The
 * WebClient download is asynchronous but is made blocking by an AutoResetEvent that the completion
 * handler sets, and the error is handed back through a shared field. SetupFileName is set during
 * extraction and used by later remote installs, so a download task must come before them.
 */
using System;
using System.Net;
using System.Threading;
using System.ComponentModel;
using Ionic.Zip;

using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.GuiTool.Deploy;


namespace TalreRix.GuiTool.CheckUpdates
{
    class Updater
    {
        #region Constructor

        public Updater()
        {
            // Starts unsignaled, so WaitOne in DownloadInstaller blocks until the completion
            // handler calls Set. It resets itself after each wait, so one Set releases exactly one
            // download.
            _WaitDownload = new AutoResetEvent(false);

            this.Client = new WebClient();
            // These handlers are attached once and serve every download this instance starts.
            this.Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
            this.Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
        }

        #endregion Constructor

        #region Private Variables

        private AutoResetEvent _WaitDownload;
        /// <summary>
        /// Written by the completion handler before it signals, and read after the wait. Null means
        /// the download succeeded, and each completion overwrites it.
        /// </summary>
        private Exception _downloadException;

        #endregion Private Variables

        #region Events

        #region OnTaskStateChanged

        public event TaskStateChangedEventHandler TaskStateChanged;

        private void OnTaskStateChanged(UpdateTask task)
        {
            // The null check covers the case of no subscribers. These events are raised on the
            // worker thread, not the caller's thread.
            if (TaskStateChanged != null)
                this.TaskStateChanged(this, new TaskArgs() { Task = task });
        }

        #endregion

        #region OnProgressChanged

        public event ProgressChangedEventHandler ProgressChanged;

        private void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        #endregion

        #region OnUpdatesCompleted

        public event EventHandler UpdatesCompleted;

        private void OnUpdatesCompleted()
        {
            if (UpdatesCompleted != null)
                UpdatesCompleted(this, EventArgs.Empty);
        }

        #endregion

        #endregion Events

        #region Properties

        /// <summary>
        /// Only set when a LocalUpdate task is met; the updater takes no other action for such
        /// tasks.
        /// </summary>
        public bool NeedSetupLocalUpdate { get; private set; }

        public bool UpdateDownloadSuccess { get; private set; }
        public string SetupFileName { get; private set; }

        #endregion Properties

        #region DownloadFile

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.OnProgressChanged(e);
        }
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The error is stored before Set, so the waiting thread sees it once it wakes.
            this._downloadException = e.Error;
            // Free the wait handle, so the download process can cont.
            _WaitDownload.Set();
        }

        #endregion DownloadFile

        #region AbortOperation

        /// <summary>
        /// Stops the worker thread if it is running, and ignores any exception from Abort.
        /// ExtractFile treats the resulting ThreadAbortException as a plain false, without marking
        /// the task failed.
        /// </summary>
        internal void AbortOperation()
        {
            try {
                if (_Thread != null && _Thread.IsAlive)
                    _Thread.Abort();
            } catch {}
        }

        #endregion AbortOperation

        private WebClient Client;
        private Thread _Thread;
        private string TempZipFileName;

        #region StartUpdate

        public void StartUpdate(System.Collections.Generic.List<UpdateTask> tasks)
        {
            // If a download fails, UpdatesCompleted is raised and the remaining tasks are skipped.
            // An unknown TaskType throws on the worker thread, which ends it without
            // UpdatesCompleted.
            _Thread = ThreadWorker.CreateBackgroundThread(new ThreadStart(() => {
                    foreach (var task in tasks) {
                        switch (task.TaskType) {
                        case TaskType.DownloadNewVersion:
                            if (!DownloadNewVersion(task))
                                { OnUpdatesCompleted(); return; }
                            break;
                        case TaskType.RemoteUpdate:
                            // StartRemoteInstall catches its own errors, so a failure on one host
                            // does not stop the tasks after it.
                            StartRemoteInstall(task);
                            break;
                        case TaskType.LocalUpdate:
                            this.NeedSetupLocalUpdate = true;
                            break;
                        default:
                            throw new NotImplementedException(task.TaskType.ToString());
                        }
                    }

                    OnUpdatesCompleted();
                } ));

            _Thread.Start();
        }

        /// <summary>
        /// Marks the task in progress, publishes it, and resets progress to 0 so each phase starts
        /// from zero.
        /// </summary>
        private void OnStartTask(UpdateTask task)
        {
            task.Status = TaskStatus.Progress;
            OnTaskStateChanged(task);

            OnProgressChanged(new ProgressChangedEventArgs(0, null));
        }

        #region DownloadNewVersion

        /// <summary>
        /// One task goes through two phases as Action changes from DownloadInstaller to
        /// ExtractInstaller. On failure, the Status and Error set by that phase are published
        /// before returning false.
        /// </summary>
        private bool DownloadNewVersion(UpdateTask task)
        {
            task.Action = TaskAction.DownloadInstaller;
            OnStartTask(task);
            if (!DownloadInstaller(task))
                { OnTaskStateChanged(task); return false; }

            task.Action = TaskAction.ExtractInstaller;
            OnTaskStateChanged(task);
            if (!ExtractFile(task))
                { OnTaskStateChanged(task); return false; }

            task.Status = TaskStatus.Success;
            OnTaskStateChanged(task);

            return true;
        }

        private bool DownloadInstaller(UpdateTask task)
        {
            try {
                // GetTempFileName creates an empty .tmp file, and ChangeExtension only builds a
                // new path from it, e.g. tmpA1.tmp becomes tmpA1.zip, which the download then
                // writes.
                TempZipFileName = System.IO.Path.ChangeExtension(System.IO.Path.GetTempFileName(), "zip");
                this.Client.DownloadFileAsync(new Uri(task.AgentNewVersionURL), TempZipFileName);

                // Blocks the worker thread until the download completes, so the async download
                // behaves like a synchronous one.
                _WaitDownload.WaitOne();
                bool result = (this._downloadException == null);
                if (!result) {
                    task.Status = TaskStatus.Failed;
                    task.Error = this._downloadException;
                }

                return result;
            } catch (System.Exception ex) {
                task.Status = TaskStatus.Failed;
                task.Error = ex;
                return false;
            }
        }

        /// <summary>
        /// Extrae el instalador del archivo zip descargado
        /// </summary>
        private bool ExtractFile(UpdateTask task)
        {
            ZipFile zip = null;
            try {
                OnStartTask(task);

                zip = ZipFile.Read(TempZipFileName);
                // Entries are extracted under the temp folder with their archive paths, and
                // SetupFileName ends up as the last entry's path. For entries readme.txt then
                // setup.exe, it becomes %TEMP%\setup.exe.
                foreach (var entry in zip) {
                    // The check runs before extraction, so an entry such as ..\x.exe throws and
                    // nothing is written for it.
                    EnsureEntryInsideFolder(System.IO.Path.GetTempPath(), entry.FileName);
                    entry.ExtractWithPassword(System.IO.Path.GetTempPath(), ExtractExistingFileAction.OverwriteSilently, task.PasswordZip);
                    SetupFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), entry.FileName);
                }

                // Saves the extracted installer path in a per-user registry value.
                using (Microsoft.Win32.RegistryKey reg = RegistryWorker.Instance.GetRegistryKeyForUser())
                    RegistryWorker.Instance.SetValue(reg, "SQLCBAUpdateInstaller", SetupFileName);

                task.Status = TaskStatus.Success;
                this.UpdateDownloadSuccess = true;
                return true;
            } catch (System.Exception ex) {
                // Threading exceptions are raised when we cancell the download
                if (ex is System.Threading.ThreadAbortException)
                    return false;

                task.Status = TaskStatus.Failed;
                task.Error = ex;

                return false;
            } finally {
                // The archive is disposed on every path, including failures.
                if (zip != null)
                    zip.Dispose();
            }
        }

        /// <summary>
        /// Both paths are resolved to full form. The added trailing separator stops a sibling such
        /// as C:\Temp2 from passing the prefix test against C:\Temp\. For base C:\Temp and entry
        /// ..\evil.exe, the target is C:\evil.exe, which lacks that prefix, so it throws.
        /// </summary>
        private static void EnsureEntryInsideFolder(string baseFolder, string entryName)
        {
            string root = System.IO.Path.GetFullPath(baseFolder);
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;

            string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, entryName));
            if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new System.IO.InvalidDataException("Zip entry path is outside the extraction folder: " + entryName);
        }

        #endregion DownloadNewVersion
        
        #region StartRemoteInstall

        private void oAgentDeployer_ProgressChanged(object sender, EventArgs e)
        {
            // Relays the deployer's PercentUpload as the progress value.
            AgentDeployer deploy = (AgentDeployer)sender;
            OnProgressChanged(new ProgressChangedEventArgs(deploy.PercentUpload, null));
        }

        private void StartRemoteInstall(UpdateTask task)
        {
            try {
                task.Action = TaskAction.UploadInstaller;
                OnStartTask(task);

                // Uploads SetupFileName from the most recent extraction. It stays null if no
                // DownloadNewVersion task has succeeded earlier in this instance.
                AgentDeployer deploy = new AgentDeployer(task.ConnectionString, task.UpdateItem.Host);
                deploy.ProgressChanged += new EventHandler(this.oAgentDeployer_ProgressChanged);
                deploy.StartUploadInstaller(SetupFileName);
                deploy.ProgressChanged -= new EventHandler(this.oAgentDeployer_ProgressChanged);

                // InstallUpdate is published before the remote setup starts, so listeners can tell
                // an upload failure from an install failure.
                task.Action = TaskAction.InstallUpdate;
                OnTaskStateChanged(task);
                deploy.StartRemoteSetupAgent(-1);

                task.Status = TaskStatus.Success;
                OnTaskStateChanged(task);
            } catch (System.Exception ex) {
                task.Status = TaskStatus.Failed;
                task.Error = ex;
                OnTaskStateChanged(task);
            }
        }

        #endregion StartRemoteInstall
        #endregion StartUpdate
    }

    #region Objetos Auxiliares

    #region TaskArgs

    /// <summary>
    /// Carries the same UpdateTask instance the updater keeps changing, so handlers holding it see
    /// later changes.
    /// </summary>
    class TaskArgs : EventArgs
    {
        public UpdateTask Task;
    }

    #endregion TaskArgs

    #region UpdateTask

    /// <summary>
    /// Shared mutable record: the caller fills in the inputs, and Updater writes Action, Status and
    /// Error in place as the task runs.
    /// </summary>
    class UpdateTask
    {
        public string AgentNewVersionURL;
        public string PasswordZip;
        public string ConnectionString;

        public UpdateInfoItem UpdateItem;

        public TaskType TaskType;
        public TaskAction Action;
        public TaskStatus Status;
        public Exception Error;
    }
    #endregion UpdateTask

    #endregion Objetos Auxiliares
}
