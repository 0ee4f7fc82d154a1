/*
 * Shows one queued task in a read-only window; each UpdateInfo call, from any thread, replaces the
 * title, status line and log with the new state.
 */
using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms.DownloadManager
{
	/// <summary>
	/// The log of a download or restore task, shown again each time the manager refreshes it.
	/// </summary>
	public partial class DownloadRestoreLogForm : Form
	{
		public QueuedTaskInfo State { get; private set; }

		public DownloadRestoreLogForm(QueuedTaskInfo state)
		{
			InitializeComponent();
			buttonClose.Click += (sender, e) => Close();
			UpdateInfo(state);
		}

		public void UpdateInfo(QueuedTaskInfo state)
		{
			if (InvokeRequired)
			{
				// Off the UI thread, the same call is posted back to it without waiting, so
				// controls are only touched there.
				BeginInvoke((MethodInvoker)(() => UpdateInfo(state)));
				return;
			}
			State = state;
			Text = string.Format("Log of task {0}: {1}", state.TaskId, state.DatabaseName);
			labelStatus.Text = string.Format("Status: {0}{1}", DownloadListBox.StatusText(state.Status),
				state.DateStartedUtc > DateTime.MinValue ? ", started " + state.DateStartedUtc.ToLocalTime() : string.Empty);
			// Both "\r\n" and lone "\n" breaks become Environment.NewLine so the multiline box
			// shows every line; a null log shows empty.
			textLog.Text = (state.ResultLogMessage ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
		}
	}
}
