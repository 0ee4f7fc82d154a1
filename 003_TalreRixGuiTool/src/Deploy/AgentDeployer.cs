using System;

namespace TalreRix.GuiTool.Deploy
{
    /// <summary>
    /// Installs the agent on a remote SQL Server's machine: the setup file is uploaded there and
    /// run. Running a Windows setup file on another machine is not possible on this platform, so
    /// each step fails with NotSupportedException, which the updater reports as a failed task.
    /// </summary>
    internal class AgentDeployer
    {
        const string NotSupportedText = "Updating the agent on a remote machine runs its Windows setup there, which this platform cannot do. Update the agent on {0} there.";

        readonly string _ConnectionString;
        readonly string _Host;

        public event EventHandler ProgressChanged;

        public int PercentUpload { get; private set; }

        public AgentDeployer(string connectionString, string host)
        {
            _ConnectionString = connectionString;
            _Host = host;
        }

        public void StartUploadInstaller(string setupFileName)
        {
            throw new NotSupportedException(string.Format(NotSupportedText, _Host));
        }

        public void StartRemoteSetupAgent(int timeout)
        {
            throw new NotSupportedException(string.Format(NotSupportedText, _Host));
        }
    }
}
