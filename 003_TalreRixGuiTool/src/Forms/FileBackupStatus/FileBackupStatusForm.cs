/*
 * Polls a server's agent for its file backup job status: at load and then on each 5-second tick,
 * UpdateView asks the agent's query executor, writes a header line and hands the result to the
 * backup view. A missing or inactive agent only changes the header; an error stops polling and is
 * shown in a message box.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.Forms.FileBackupStatus
{
    /// <summary>
    /// What the file backup job of a server's agent has backed up (BackupViewContol), asked
    /// again every 5 seconds while the form is open.
    /// </summary>
    public partial class FileBackupStatusForm : Form
    {
        private readonly SqlServerItem _Server;

        public FileBackupStatusForm(SqlServerItem server)
        {
            _Server = server;
            InitializeComponent();
            // The view is filled at load, so the user does not wait a full interval for the first
            // tick.
            Load += (s, e) => { UpdateView(); timer.Start(); };
            FormClosed += (s, e) => timer.Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            var agent = _Server.Agent;
            // Without an active agent and executor, the header says so and the view keeps its last
            // contents.
            if (agent == null || agent.Status != AgentStatus.Active || agent.QueryExecutor == null)
            {
                labelHeader.Text = "The agent of this SQL Server is not active: it runs no File Backup Job.";
                return;
            }

            var result = agent.QueryExecutor.GetFileBackupStatusInfo();
            if (!string.IsNullOrEmpty(result.Error))
            {
                // The same error is not shown again at every tick.
                timer.Stop();
                MsgBox.ShowError(this, result.Error);
                return;
            }

            labelHeader.Text = result.Value.Task == null
                ? string.Format("There is no File Backup Job on the agent on {0}.", agent.Host)
                : string.Format("Files backed up by the agent on {0}; last scan: {1}.", agent.Host,
                    result.Value.LastScanUtc.Ticks == 0 ? "not yet" : DataFormater.GetFormatDate(result.Value.LastScanUtc.ToLocalTime()));
            backupView.UpdateView(result.Value);
        }
    }
}
