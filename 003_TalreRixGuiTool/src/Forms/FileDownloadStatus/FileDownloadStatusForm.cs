/*
 * Shows the progress of a file download job on one SQL server agent and refreshes it every second.
 * When the form is shown, the server list is filled, the view is drawn once and the timer starts.
 * Each timer tick and each change in the server combo calls UpdateView, which reads the status of
 * the server held in SqlServer. Cancel asks the user to confirm, then sends the cancel request on
 * a background thread behind the waiting splash. Closing the form stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvteRio.Windows.iGridLib;

using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Utils;

using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Utils;

using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.Forms.FileDownloadStatus
{
	public class FileDownloadStatusForm : Form
	{
		#region Fields (2) 

		private readonly AgentListStore _AgentStore;
		/// <summary>
		/// The server being watched. It is replaced by FillAgentList and by the combo selection. If
		/// it is null or its agent is not active, UpdateView and CancelRestore do nothing.
		/// </summary>
		private SqlServerItem SqlServer;

		#endregion Fields 

		#region Designer Fields

		private Panel panelContent;
		private GroupBox gbUploadSummary;
		private Label labelStatus;
		private ProgressBar progressBar;
		private PanelWithBorder panelBottom;
		private Button buttonClose;
		private PanelWithBorder panelHeader;
		private Label labelHeaderTexts;
		private ComboBox comboServers;
		private Label labelLocation;
		private iGrid grid;
		private iGCellStyle gridCol0CellStyle;
		private iGColHdrStyle gridCol0ColHdrStyle;
		private Label labelDetails;
		private Button buttonCancel;
		private Timer timer;
		private WaitingSplash waitingSplash;
		private System.ComponentModel.IContainer components;

		#endregion Designer Fields

		#region Constructors (1) 

		public FileDownloadStatusForm(AgentListStore agents, SqlServerItem sqlServer)
		{
			_AgentStore = agents;
			SqlServer = sqlServer;

			InitializeComponent();

			waitingSplash.SetDisabledControls(
				buttonCancel,
				comboServers);

			panelHeader.BorderColor = Color.FromArgb(214, 229, 245);
			Text += " - " + TalreRix.SharedLocalBLL.AppInfo.Name;

			// This work waits for Shown because UpdateView calls Invoke, which needs the window
			// handle to exist. Filling the list can also fire SelectedIndexChanged, so the first
			// refresh may run twice.
			Shown += (s, e) =>
						 {
							 FillAgentList(sqlServer);
							 UpdateView();
							 timer.Start();
						 };

			FormClosed += (s, e) => { timer.Stop(); };
			timer.Tick += (s, e) => { UpdateView(); };

			// Items.Clear in FillAgentList sets the index to -1, which is ignored here, so
			// SqlServer keeps its last value.
			comboServers.SelectedIndexChanged += (s, e) =>
			{
				var combo = s as ComboBox;
				if (combo.SelectedIndex >= 0)
				{
					SqlServer = combo.Items[combo.SelectedIndex] as SqlServerItem;
					UpdateView();
				}
			};

			buttonCancel.Click += (s, e) => { CancelRestore(); };
			buttonClose.Click += (s, e) => { Close(); };
		}

		#endregion Constructors 

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			EvteRio.Windows.iGridLib.iGColPattern iGColPattern1 = new EvteRio.Windows.iGridLib.iGColPattern();
			EvteRio.Windows.iGridLib.iGColPattern iGColPattern2 = new EvteRio.Windows.iGridLib.iGColPattern();
			EvteRio.Windows.iGridLib.iGRowPattern iGRowPattern1 = new EvteRio.Windows.iGridLib.iGRowPattern();
			EvteRio.Windows.iGridLib.iGRowPattern iGRowPattern2 = new EvteRio.Windows.iGridLib.iGRowPattern();
			EvteRio.Windows.iGridLib.iGRowPattern iGRowPattern3 = new EvteRio.Windows.iGridLib.iGRowPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern1 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern2 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern3 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern4 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern5 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern6 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern7 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern8 = new EvteRio.Windows.iGridLib.iGCellPattern();
			EvteRio.Windows.iGridLib.iGCellPattern iGCellPattern9 = new EvteRio.Windows.iGridLib.iGCellPattern();
			this.gridCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.panelContent = new System.Windows.Forms.Panel();
			this.gbUploadSummary = new System.Windows.Forms.GroupBox();
			this.labelDetails = new System.Windows.Forms.Label();
			this.grid = new EvteRio.Windows.iGridLib.iGrid();
			this.labelLocation = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelBottom = new TalreRix.GuiTool.UserControls.General.PanelWithBorder();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelHeader = new TalreRix.GuiTool.UserControls.General.PanelWithBorder();
			this.labelHeaderTexts = new System.Windows.Forms.Label();
			this.comboServers = new System.Windows.Forms.ComboBox();
			this.waitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
			this.panelContent.SuspendLayout();
			this.gbUploadSummary.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridCol0CellStyle
			// 
			this.gridCol0CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleLeft;
			// 
			// panelContent
			// 
			this.panelContent.BackColor = System.Drawing.SystemColors.Window;
			this.panelContent.Controls.Add(this.gbUploadSummary);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 47);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(522, 179);
			this.panelContent.TabIndex = 10;
			// 
			// gbUploadSummary
			// 
			this.gbUploadSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gbUploadSummary.Controls.Add(this.labelDetails);
			this.gbUploadSummary.Controls.Add(this.grid);
			this.gbUploadSummary.Controls.Add(this.labelLocation);
			this.gbUploadSummary.Controls.Add(this.labelStatus);
			this.gbUploadSummary.Controls.Add(this.progressBar);
			this.gbUploadSummary.Location = new System.Drawing.Point(12, 6);
			this.gbUploadSummary.Name = "gbUploadSummary";
			this.gbUploadSummary.Size = new System.Drawing.Size(498, 160);
			this.gbUploadSummary.TabIndex = 8;
			this.gbUploadSummary.TabStop = false;
			// 
			// labelDetails
			// 
			this.labelDetails.AutoSize = true;
			this.labelDetails.Location = new System.Drawing.Point(6, 13);
			this.labelDetails.Name = "labelDetails";
			this.labelDetails.Size = new System.Drawing.Size(153, 13);
			this.labelDetails.TabIndex = 11;
			this.labelDetails.Text = "Restoring 5 files and 3 folders ";
			// 
			// grid
			// 
			this.grid.BeginUpdate();
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.AutoResizeCols = true;
			this.grid.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Flat;
			iGColPattern1.AllowGrouping = false;
			iGColPattern1.AllowMoving = false;
			iGColPattern1.AllowSizing = false;
			iGColPattern1.CellStyle = this.gridCol0CellStyle;
			iGColPattern1.ColHdrStyle = this.gridCol0ColHdrStyle;
			iGColPattern1.Key = "Title";
			iGColPattern1.Width = 100;
			iGColPattern2.AllowGrouping = false;
			iGColPattern2.AllowMoving = false;
			iGColPattern2.CellStyle = this.gridCol0CellStyle;
			iGColPattern2.ColHdrStyle = this.gridCol0ColHdrStyle;
			iGColPattern2.Key = "Value";
			iGColPattern2.Width = 387;
			this.grid.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
			iGColPattern1,
			iGColPattern2});
			this.grid.FocusRect = false;
			this.grid.GridLines.Mode = EvteRio.Windows.iGridLib.iGGridLinesMode.None;
			this.grid.Header.Height = 20;
			this.grid.Header.Visible = false;
			this.grid.HScrollBar.Visibility = EvteRio.Windows.iGridLib.iGScrollBarVisibility.Hide;
			this.grid.Location = new System.Drawing.Point(4, 103);
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			iGCellPattern2.Value = "Remaining:";
			iGCellPattern3.Value = "15 files (1.7 GB)";
			iGCellPattern5.Value = "Completed:";
			iGCellPattern6.Value = "25 files (3.5 GB)";
			iGCellPattern8.Value = "Downloading:";
			this.grid.Rows.AddRange(new EvteRio.Windows.iGridLib.iGRowPattern[] {
			iGRowPattern1,
			iGRowPattern2,
			iGRowPattern3}, new EvteRio.Windows.iGridLib.iGCellPattern[] {
			iGCellPattern1,
			iGCellPattern2,
			iGCellPattern3,
			iGCellPattern4,
			iGCellPattern5,
			iGCellPattern6,
			iGCellPattern7,
			iGCellPattern8,
			iGCellPattern9});
			this.grid.SelectionMode = EvteRio.Windows.iGridLib.iGSelectionMode.None;
			this.grid.Size = new System.Drawing.Size(487, 51);
			this.grid.TabIndex = 10;
			this.grid.VScrollBar.Visibility = EvteRio.Windows.iGridLib.iGScrollBarVisibility.Hide;
			this.grid.EndUpdate();
			// 
			// labelLocation
			// 
			this.labelLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLocation.Location = new System.Drawing.Point(19, 32);
			this.labelLocation.Name = "labelLocation";
			this.labelLocation.Size = new System.Drawing.Size(472, 13);
			this.labelLocation.TabIndex = 8;
			this.labelLocation.Text = "to original location | to the \"C:\\Data\\Test Restore” folder";
			// 
			// labelStatus
			// 
			this.labelStatus.AutoSize = true;
			this.labelStatus.Location = new System.Drawing.Point(5, 77);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(79, 13);
			this.labelStatus.TabIndex = 7;
			this.labelStatus.Text = "Remaining time";
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.progressBar.Location = new System.Drawing.Point(7, 54);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(484, 16);
			this.progressBar.TabIndex = 5;
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(435, 12);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Cl&ose";
			this.buttonClose.UseVisualStyleBackColor = true;
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
			this.panelBottom.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.panelBottom.BorderVisible = System.Windows.Forms.AnchorStyles.Top;
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonClose);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 226);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(522, 47);
			this.panelBottom.TabIndex = 9;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(325, 12);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(104, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Cancel Download";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// panelHeader
			// 
			this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
			this.panelHeader.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.panelHeader.BorderVisible = System.Windows.Forms.AnchorStyles.Bottom;
			this.panelHeader.Controls.Add(this.labelHeaderTexts);
			this.panelHeader.Controls.Add(this.comboServers);
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Location = new System.Drawing.Point(0, 0);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(522, 47);
			this.panelHeader.TabIndex = 8;
			// 
			// labelHeaderTexts
			// 
			this.labelHeaderTexts.AutoSize = true;
			this.labelHeaderTexts.Font = new System.Drawing.Font("Corbel", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeaderTexts.ForeColor = System.Drawing.Color.Navy;
			this.labelHeaderTexts.Location = new System.Drawing.Point(16, 14);
			this.labelHeaderTexts.Name = "labelHeaderTexts";
			this.labelHeaderTexts.Size = new System.Drawing.Size(137, 18);
			this.labelHeaderTexts.TabIndex = 5;
			this.labelHeaderTexts.Text = "File Download Status";
			// 
			// comboServers
			// 
			this.comboServers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.comboServers.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.comboServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboServers.FormattingEnabled = true;
			this.comboServers.Location = new System.Drawing.Point(325, 13);
			this.comboServers.Name = "comboServers";
			this.comboServers.Size = new System.Drawing.Size(185, 21);
			this.comboServers.TabIndex = 6;
			// 
			// FileDownloadStatusForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(522, 273);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelHeader);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileDownloadStatusForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "File Download Status";
			this.panelContent.ResumeLayout(false);
			this.gbUploadSummary.ResumeLayout(false);
			this.gbUploadSummary.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		#region Methods (10) 

		// Private Methods (10) 

		private void FillAgentList(SqlServerItem sqlServer)
		{
			comboServers.Items.Clear();

			foreach (SqlServerItem agent in _AgentStore.GetSqlServers())
			{
				// Only servers whose agent exists and is Active are listed.
				if (agent.Agent != null && agent.Agent.Status == AgentStatus.Active)
				{
					comboServers.Items.Add(agent);
				}
			}

			foreach (object item in comboServers.Items)
			{
				SqlServerItem agent = item as SqlServerItem;

				// The casts make this a reference comparison, so only the very instance passed in
				// is selected, not one that merely compares equal.
				if ((object)agent == (object)sqlServer)
				{
					comboServers.SelectedItem = item;
					SqlServer = agent;
					break;
				}
			}

			// If the passed server is not listed, the first entry is chosen. The change event then
			// points SqlServer at it. With an empty list, SqlServer stays as passed.
			if (comboServers.SelectedItem == null && comboServers.Items.Count > 0)
			{
				comboServers.SelectedItem = comboServers.Items[0];
			}
		}

		private string GetCompletedVolume(FileDownloadStatusInfo info)
		{
			// The plural is chosen by count: 1 gives "1 file (…)", while 0 or 2 give "0 files"/"2
			// files".
			return string.Format("{0} file{1} ({2})",
								   info.CompletedFiles,
								   (info.CompletedFiles == 1) ? "" : "s",
								   DataFormater.GetFormatSize(info.CompletedDataLength));
		}

		private string GetCurrentFile(FileDownloadStatusInfo info)
		{
			// Shortens the path with dots so it fits the value column, which the designer sets to
			// 387 pixels wide.
			return TextWorker.GetPathWithDots(grid.Font, info.CurrentFile, grid.Cols[1].Width);
		}

		private string GetDetails(FileDownloadStatusInfo info)
		{
			if (info.Task == null || info.Task.Status == DownloadFileSetTaskStatus.Unknown)
			{
				return "There is no active File Download Job on the specified SQL Cloud Backup agent";
			}

			// For example, 5 files and 3 folders gives "Restoring 5 files and 3 folders". If both
			// counts are zero, the text is empty.
			if (info.Task.CheckedFiles > 0)
			{
				if (info.Task.CheckedFolders > 0)
				{
					return string.Format("Restoring {0} file{1} and {2} folder{3}",
										   info.Task.CheckedFiles,
										   (info.Task.CheckedFiles == 1) ? "" : "s",
										   info.Task.CheckedFolders,
										   (info.Task.CheckedFolders == 1) ? "" : "s");
				}

				return string.Format("Restoring {0} file{1}",
									   info.Task.CheckedFiles,
									   (info.Task.CheckedFiles == 1) ? "" : "s");
			}
			else if (info.Task.CheckedFolders > 0)
			{
				return string.Format("Restoring {0} folder{1}",
									   info.Task.CheckedFolders,
									   (info.Task.CheckedFolders == 1) ? "" : "s");
			}

			return string.Empty;
		}

		private string GetLocation(FileDownloadStatusInfo info)
		{
			if (info.Task == null || info.Task.Status == DownloadFileSetTaskStatus.Unknown)
			{
				return string.Empty;
			}

			// When restoring to original paths, the path is forced empty, so an empty TargetFolder
			// also shows as the original location.
			string path = info.Task.RestoreToOriginalPaths ? string.Empty : info.Task.TargetFolder;
			if (string.IsNullOrEmpty(path))
			{
				return "to original location";
			}

			// 100 pixels are held back for the surrounding "to the … folder" text.
			var truncatedPath = TextWorker.GetPathWithDots(labelLocation.Font, path, labelLocation.Width - 100);
			return string.Format("to the \"{0}\" folder", truncatedPath);
		}

		private int GetPercent(FileDownloadStatusInfo info)
		{
			return info.Percent;
		}

		private string GetRemainingVolume(FileDownloadStatusInfo info)
		{
			return string.Format("{0} file{1} ({2})",
								   info.RemainingFiles,
								   (info.RemainingFiles == 1) ? "" : "s",
								   DataFormater.GetFormatSize(info.RemainingDataLength));
		}

		private string GetStatusText(FileDownloadStatusInfo info)
		{
			if (info.Task == null)
			{
				return string.Empty;
			}

			switch (info.Task.Status)
			{
				case DownloadFileSetTaskStatus.Unknown:
					return string.Empty;

				case DownloadFileSetTaskStatus.Pending:
					return "Download file list";

				case DownloadFileSetTaskStatus.Downloading:
						string format = string.Empty;
						// A negative value means no estimate exists yet.
						if (info.RemainingTimeTicks < 0)
						{
							format = "calculating remaining time...";
						}
						else
						{
							format = DataFormater.GetFormatRemainingTime(TimeSpan.FromTicks(info.RemainingTimeTicks));
							format += " remaining";
						}

						return format;

				case DownloadFileSetTaskStatus.Completed:
					return "Download completed";

				case DownloadFileSetTaskStatus.WaitingToResume:
						// The wait is ResumeTime minus the current UTC time.
						return "Download pending - Next download in " + DataFormater.GetFormatRemainingTime(info.ResumeTime.Subtract(DateTime.UtcNow)); 

				case DownloadFileSetTaskStatus.Canceled:
					return "Download canceled";
			}

			return string.Empty;
		}

		private void UpdateView()
		{
			if (SqlServer == null || SqlServer.Agent == null || SqlServer.Agent.Status != AgentStatus.Active)
			{
				return;
			}

			// The query runs on the calling thread. Both callers, Shown and the timer tick, raise
			// their events on the UI thread, so Invoke below runs the update right away.
			var result = SqlServer.Agent.QueryExecutor.GetFileDownloadStatusInfo();

			Invoke(new MethodInvoker(delegate
			{
				if (!string.IsNullOrEmpty(result.Error))
				{
					// The timer is stopped so the same error does not pop up every second. Nothing
					// here restarts it.
					timer.Stop();
					MsgBox.ShowError(this, result.Error);
					return;
				}

				labelDetails.Text = GetDetails(result.Value);
				labelLocation.Text = GetLocation(result.Value);

				// Percent must lie within the bar's default 0–100 range, or the Value setter
				// throws.
				progressBar.Value = GetPercent(result.Value);
				labelStatus.Text = GetStatusText(result.Value);

				// Column 1 of rows 0–2 holds the values beside the Remaining, Completed and
				// Downloading labels set up in the designer.
				grid.Cells[0, 1].Value = GetRemainingVolume(result.Value);
				grid.Cells[1, 1].Value = GetCompletedVolume(result.Value);
				grid.Cells[2, 1].Value = GetCurrentFile(result.Value);

				// Cancel is enabled only while a task exists and is not Unknown, Canceled or
				// Completed.
				buttonCancel.Enabled = (result.Value.Task != null && result.Value.Task.Status != DownloadFileSetTaskStatus.Unknown && result.Value.Task.Status != DownloadFileSetTaskStatus.Canceled && result.Value.Task.Status != DownloadFileSetTaskStatus.Completed);
			}));
		}

		private void CancelRestore()
		{
			if (SqlServer == null || SqlServer.Agent == null || SqlServer.Agent.Status != AgentStatus.Active)
			{
				return;
			}

			// Answering No leaves the job running and shows no splash.
			if (MsgBox.ShowYesNo(this, "Do you really want to cancel the File Download Job?", 1) == DialogResult.No)
			{
				return;
			}

			// The cancel request runs off the UI thread. Its result is sent back to the form,
			// where the splash is closed before any error is shown.
			var thread = ThreadWorker.CreateBackgroundThread(() =>
			{
				var cancelResult = SqlServer.Agent.QueryExecutor.CancelFilesDownloading();
				ThreadGuiWorker.Invoke(this, () =>
				{
					waitingSplash.Deactivate();

					if (!string.IsNullOrEmpty(cancelResult.Error))
					{
						MsgBox.ShowError(this, cancelResult.Error);
						return;
					}
				});
			});

			// The splash is activated before the thread starts, so the thread's Deactivate always
			// comes after it.
			waitingSplash.Activate(this, "Please wait.");
			thread.Start();
		}
		#endregion Methods 
	}
}
