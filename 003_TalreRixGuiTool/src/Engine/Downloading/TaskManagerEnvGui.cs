/*
 * Supplies the GUI's task queue with credentials, error reporting, downloaders and handlers for
 * email, message-box and restore tasks. Login and Password hold the default account and can be
 * swapped with SetCredentials. Per-task logins saved with SaveCredentials override them when a
 * cloud downloader is built for that task. Errors are both sent through a listener and written to
 * a Logs folder under the GUI tool's work folder. Restore tasks run in this process and message
 * boxes are posted to Owner, so each handler returns its result without waiting on the user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.ErrorListeners;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Ums.UmsLight;

namespace TalreRix.GuiTool.Engine.Downloading
{
    /// <summary>
    /// The task environment for the GUI. FTP download and email sending are turned off, and email
    /// tasks report success without doing anything; message-box tasks show the set's outcome.
    /// </summary>
    public class TaskManagerEnvGui : ITaskManagerEnv
    {
        /// <summary>
        /// Created on the first SaveCredentials call and null until then; maps a task id to its
        /// login and password.
        /// </summary>
        private Dictionary<int, Pair<string, string>> task_2_credentials;
        public string Login { get; private set; }
        public string Password { get; private set; }

        public TaskManagerEnvGui(string login, string password)
        {
            Login = login;
            Password = password;
        }

        public void SetCredentials(string login, string password)
        {
            Login = login;
            Password = password;
        }

        public UmsConnectionSettings GetUmsConnectionSettings()
        {
            return GetUmsConnectionSettings(Login, Password);
        }

        public static UmsConnectionSettings GetUmsConnectionSettings(string login, string password)
        {
            // Uses the configured UMS service URL with an empty Guid and an empty final string, so
            // only the login and password vary.
            return UmsConnectionSettings.Create(SharedLocalBLL.DAL.ConfigItems.DF_UMS_SERVICE_URL, Guid.Empty, login, password, string.Empty);
        }

        public IErrorManager CreateErrorManager(string fileName)
        {
            var httpSendingListener = new SendingListener(null, "https://login.service.example/AuthenticationService.asmx", ErrorSenderType.EmailByApi, Guid.Empty, AppInfo.Version);
            var errorFileLogging = new WinServiceLogWriter(Path.Combine(RepositoryBLL.AppInfo.GuiToolWorkFolder, "Logs"), fileName);
            return new ErrorManager(httpSendingListener, errorFileLogging);
        }

        public Guid GetAgentId()
        {
            return Guid.Empty;
        }

        public bool SupportFtpDownload
        {
            get { return false; }
        }

        /// <summary>
        /// No FTP downloader exists here, which matches SupportFtpDownload being false.
        /// </summary>
        public BaseDownloader GetFtpDownloader(IErrorManager errorManager, FlatSpyListener errorListener)
        {
            return null;
        }

        /// <summary>
        /// Download: without an agent the cloud storage is read as the account that the
        /// task's login (else this queue's) signs in to.
        /// </summary>
        public CloudDownloader GetCloudDownloader(DownloadTask task)
        {
            // Example: after SaveCredentials(5, a, b), task 5 downloads as a/b, while a task with
            // no saved entry uses the current Login and Password.
            var credentials = GetCredentialsForTask(task.Id) ?? new Pair<string, string>(Login, Password);
            return new CloudDownloader(SharedLocalBLL.DAL.ConfigItems.DF_UMS_SERVICE_URL, 0, credentials.Value1, credentials.Value2);
        }

        public bool SupportEmailSending
        {
            get { return false; }
        }

        public TaskExecutionResult ExecuteSendEmailTask(EmailNotifyTask task, IErrorManager errorManager)
        {
            return new TaskExecutionResult(UniversalTaskStatus.Success, string.Empty);
        }

        /// <summary>
        /// The window that shows the message, on its own thread, while the queue goes on (Program.Main's).
        /// </summary>
        internal Form Owner { get; set; }

        public TaskExecutionResult ExecuteMsgBoxTask(ShowMsgBoxTask task, IErrorManager errorManager)
        {
            // BeginInvoke posts the box to Owner's thread and returns at once. With no Owner
            // nothing is shown, but the task still reports Success with its message.
            if (Owner != null)
                Owner.BeginInvoke((MethodInvoker)(() => MsgBox.ShowInformation(Owner, task.Message)));
            return new TaskExecutionResult(UniversalTaskStatus.Success, task.Message);
        }

        /// <summary>
        /// The GUI restores in its own process; the task's message is the restore's log.
        /// </summary>
        public TaskExecutionResult ExecuteRestoreTask(RestoreDbTask task, IErrorManager errorManager)
        {
            var log = new System.Text.StringBuilder();
            try
            {
                new SharedLocalBLL.Restoring.RestoreStarter().Restore(task, log);
                return new TaskExecutionResult(UniversalTaskStatus.Completed, log.ToString());
            }
            catch (Exception ex)
            {
                // The exception is recorded and its friendly text is appended after whatever the
                // restore had already logged, and the task is marked Failed.
                errorManager.AddError(ex);
                log.AppendLine(RepositoryBLL.Utils.ExceptionProcessing.GetFriendlyMessage(ex).Message);
                return new TaskExecutionResult(UniversalTaskStatus.Failed, log.ToString());
            }
        }

        internal void SaveCredentials(int taskId, string login, string password)
        {
            // A second save for the same task id replaces the earlier pair.
            if (task_2_credentials == null) task_2_credentials = new Dictionary<int, Pair<string, string>>();
            task_2_credentials[taskId] = new Pair<string, string>(login, password);
        }

        internal Pair<string, string> GetCredentialsForTask(int taskId)
        {
            if (task_2_credentials == null) return null;
            Pair<string, string> login;
            // TryGetValue leaves login null when the id has no entry, so null means no saved
            // credentials.
            task_2_credentials.TryGetValue(taskId, out login);
            return login;
        }
    }
}
