using System;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool
{
    static class Program
    {
        /// <summary>
        /// The GUI tool's start: the main window runs on this thread until it closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // An error that escapes a window's handler is reported; one that escapes any other
            // thread ends the program, so its report closes it.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => ExceptionManager.TrySendReport(e.Exception, false);
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                var ex = e.ExceptionObject as Exception;
                if (ex != null)
                    ExceptionManager.TrySendReport(ex, true);
            };

            // The work folder and the user's registry key exist before any window reads them.
            string workFolder = RepositoryBLL.AppInfo.GuiToolWorkFolder;
            using (RegistryWorker.Instance.GetRegistryKeyForUser())
            {
            }

            var agentStore = AgentListStore.Load();
            // The download/restore queue that needs no agent: read from the work folder, saved on exit.
            var taskQueueWorker = new TaskQueueWorkerGui();
            using (var mainForm = new MainForm(agentStore))
            {
                mainForm.Env.TaskQueue = CreateTaskQueue(taskQueueWorker);
                mainForm.Env.QueueManagerEnv.Owner = mainForm;
                Application.AddMessageFilter(new MouseWheelDispatcher(mainForm));
                var updatesManager = new UpdatesManager(mainForm, agentStore, ConfigItems.DF_UMS_SERVICE_URL, Guid.Empty);
                mainForm.Env.Updates = updatesManager;
                updatesManager.SilentCheckUpdates();
                Application.Run(mainForm);
                if (updatesManager.NeedInstallUpdates)
                    updatesManager.InstallUpdates();
            }
            taskQueueWorker.SaveAllStatesToFile();
        }

        /// <summary>
        /// The queue starts running; the user-management credentials come with the job that asks for them.
        /// </summary>
        internal static ConsoleDownloadAdapter CreateTaskQueue(TaskQueueWorkerGui worker)
        {
            var env = new TaskManagerEnvGui(string.Empty, string.Empty);
            var manager = new SharedLocalBLL.Downloading.TaskQueueManager(worker, env);
            manager.Start();
            return new ConsoleDownloadAdapter(worker, env, manager);
        }
    }
}
