using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// The agent of this machine, reached without SQL Server: its configuration file and its
    /// service. Under Mono, where ServiceController is not implemented, the service is the agent
    /// run by mono-service: its lock file holds the process id.
    /// </summary>
    public class LocalAgentAdapter : IAgentAdapter
    {
        private const int WAIT_SECONDS = 30;

        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        public ConfigSettingsResult GetConfigSettings()
        {
            var result = new ConfigSettingsResult();
            try
            {
                result.Value = AgentConfigSettings.Load(AgentConfigSettings.GetDefaultFileName());
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        public AgentStatusResult GetAgentStatus()
        {
            var result = new AgentStatusResult();
            try
            {
                if (IsMono)
                    result.State = !File.Exists(AgentExePath) ? ServiceState.NotInstalled
                        : GetMonoServiceProcess() != null ? ServiceState.Running : ServiceState.NotRunning;
                else if (!AgentProperties.IsServiceInstalled())
                    result.State = ServiceState.NotInstalled;
                else
                    using (var controller = new ServiceController(AgentProperties.ServiceName))
                        result.State = controller.Status == ServiceControllerStatus.Running ? ServiceState.Running : ServiceState.NotRunning;
            }
            catch (Exception ex)
            {
                result.State = ServiceState.NotRunning;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        public ProcResult StartService()
        {
            return Control(true);
        }

        public ProcResult StopService()
        {
            return Control(false);
        }

        /// <summary>
        /// The agent keeps no key file for its channel, so there is nothing to read.
        /// </summary>
        public ProcResult ReadKeyFile()
        {
            return new ProcResult();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Starts or stops the service and waits until it has done so.
        /// </summary>
        private ProcResult Control(bool start)
        {
            var result = new ProcResult();
            try
            {
                if (!IsMono)
                {
                    using (var controller = new ServiceController(AgentProperties.ServiceName))
                    {
                        if (start) controller.Start(); else controller.Stop();
                        controller.WaitForStatus(start ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(WAIT_SECONDS));
                    }
                    return result;
                }

                var process = GetMonoServiceProcess();
                if (start && process == null)
                {
                    if (!File.Exists(AgentExePath))
                        throw new FileNotFoundException("The agent is not installed.", AgentExePath);
                    var startInfo = new ProcessStartInfo("mono-service",
                        string.Format("-l:\"{0}\" -d:\"{1}\" \"{2}\"", LockFile, Path.GetDirectoryName(AgentExePath), AgentExePath))
                    { UseShellExecute = false };
                    using (Process.Start(startInfo)) { }
                }
                else if (!start && process != null)
                {
                    // mono-service stops the service on SIGTERM.
                    using (var kill = Process.Start(new ProcessStartInfo("kill", "-TERM " + process.Id) { UseShellExecute = false }))
                        kill.WaitForExit();
                }

                var deadline = DateTime.Now.AddSeconds(WAIT_SECONDS);
                while ((GetMonoServiceProcess() != null) != start)
                {
                    if (DateTime.Now > deadline)
                        throw new System.TimeoutException(start ? "The agent did not start." : "The agent did not stop.");
                    System.Threading.Thread.Sleep(250);
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The agent's executable: the AgentExePath setting (relative to the GUI's folder), by
        /// default beside the GUI.
        /// </summary>
        internal static string AgentExePath
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("AgentExePath", "TalreRix.Agent.exe"))); }
        }

        /// <summary>
        /// The lock file mono-service keeps for the agent: the AgentLockFile setting, by default
        /// agent.lock in the data folder.
        /// </summary>
        internal static string LockFile
        {
            get { return Path.Combine(RepositoryBLL.AppInfo.AppDataLocal, Setting("AgentLockFile", "agent.lock")); }
        }

        private static string Setting(string name, string defaultValue)
        {
            var value = ConfigurationManager.AppSettings[name];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// The running mono-service of the agent, from the process id in its lock file.
        /// </summary>
        private static Process GetMonoServiceProcess()
        {
            if (!File.Exists(LockFile)) return null;
            int pid;
            if (!int.TryParse(File.ReadAllText(LockFile).Trim(), out pid)) return null;
            try
            {
                var process = Process.GetProcessById(pid);
                return process.HasExited ? null : process;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
