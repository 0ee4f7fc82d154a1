/*
 * Starts the agent's service process and installs a last-resort handler for exceptions that go
 * unhandled in the app domain. The handler reports through the service core's error manager when a
 * core instance exists. Otherwise it writes directly to the event log and to an Agent.log file in
 * the application log folder.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Net.Sockets;
using TalreRix.AgentBLL;
using TalreRix.AgentBLL.EventLogs;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.Agent
{
    static class Program
    {
        private const int I_RESTART_SERVICE_TIMEOUT_MIN = 5;
        private static DateTime StartTime;

        static void Main()
        {
            StartTime = DateTime.Now;

            ServiceBase[] ServicesToRun = new ServiceBase[] { new AgentService() };

            // The handler is attached before ServiceBase.Run, which blocks for as long as the
            // service runs.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ErrFunction);

            ServiceBase.Run(ServicesToRun);
        }

		static void ErrFunction(object o, UnhandledExceptionEventArgs e)
		{
			var ex = (Exception)e.ExceptionObject;
			string text = ErrorManager.PrepareErrorText(ex, string.Empty);
			// Without a live core, or when the core has no error manager, the text goes to the
			// direct sinks instead.
			var eManager = ServiceCore.Instance != null ? ServiceCore.Instance.CoreErrorManager : null;
			if (eManager != null)
				eManager.AddError("Fatal error" + Environment.NewLine + text);
			else
				SaveExceptionInfo(text);
		}

        private static void SaveExceptionInfo(string sMessage)
        {
            // Each sink has its own try block, so a failed event log write still lets the file
            // append go ahead.
            try
            {
                AgentEventLog.Inst.WriteEntry(sMessage, System.Diagnostics.EventLogEntryType.Error, EventId.CryticalError_100_UnhandledExceptionInService);
            }
            catch { }

            try
            {
				using (var fs = new FileStream(Path.Combine(TalreRix.RepositoryBLL.AppInfo.AppLogFolder, "Agent.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
					using (var sw = new StreamWriter(fs))
						sw.WriteLine("{0}\t{1}", DateTime.Now.ToUniversalTime(), sMessage);
                }
            }
            catch { }
        }
    }
}
