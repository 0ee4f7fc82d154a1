namespace TalreRix.GuiTool.UserControls.MA
{
	partial class DashboardControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DashboardControl));
			this.labelEmpty = new System.Windows.Forms.Label();
			this.panelBanners = new System.Windows.Forms.Panel();
			this.tableBanners = new System.Windows.Forms.TableLayoutPanel();
			this.panelParent = new TalreRix.GuiTool.UserControls.General.PanelEx();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.panelTabs = new System.Windows.Forms.Panel();
			this.tabsBackup_or_Restore = new System.Windows.Forms.TabControl();
			this.tabBackup = new System.Windows.Forms.TabPage();
			this.tableLayoutBackup = new System.Windows.Forms.TableLayoutPanel();
			this.scheduleSection = new TalreRix.GuiTool.UserControls.MA.Dashboard.ScheduleSection();
			this.sectionBackupHistory = new TalreRix.GuiTool.UserControls.MA.Dashboard.BackupHistorySection();
			this.sectionLastErrors = new TalreRix.GuiTool.UserControls.MA.Dashboard.ErrorSetSection();
			this.tabRestore = new System.Windows.Forms.TabPage();
			this.tableLayoutRestore = new System.Windows.Forms.TableLayoutPanel();
			this.sectionScheduledRestoringTasks = new TalreRix.GuiTool.UserControls.MA.Dashboard.RestoreScheduleSection();
			this.sectionRestoreHistory = new TalreRix.GuiTool.UserControls.MA.Dashboard.RestoreHistorySection();
			this.linkDoAction = new TalreRix.GuiTool.UserControls.General.SimpleInformer();
			this.sectionSummary = new TalreRix.GuiTool.UserControls.MA.Dashboard.SummarySection();
			this.panelBanners.SuspendLayout();
			this.panelParent.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.panelTabs.SuspendLayout();
			this.tabsBackup_or_Restore.SuspendLayout();
			this.tabBackup.SuspendLayout();
			this.tableLayoutBackup.SuspendLayout();
			this.tabRestore.SuspendLayout();
			this.tableLayoutRestore.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelEmpty
			// 
			this.labelEmpty.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelEmpty.Location = new System.Drawing.Point(0, 0);
			this.labelEmpty.Name = "labelEmpty";
			this.labelEmpty.Size = new System.Drawing.Size(613, 912);
			this.labelEmpty.TabIndex = 2;
			this.labelEmpty.Text = "<Text>";
			this.labelEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelBanners
			// 
			this.panelBanners.AutoSize = true;
			this.panelBanners.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelBanners.Controls.Add(this.tableBanners);
			this.panelBanners.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelBanners.Location = new System.Drawing.Point(0, 0);
			this.panelBanners.Name = "panelBanners";
			this.panelBanners.Size = new System.Drawing.Size(613, 0);
			this.panelBanners.TabIndex = 2;
			this.panelBanners.Visible = false;
			// 
			// tableBanners
			// 
			this.tableBanners.ColumnCount = 1;
			this.tableBanners.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableBanners.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableBanners.Location = new System.Drawing.Point(0, 0);
			this.tableBanners.Name = "tableBanners";
			this.tableBanners.RowCount = 1;
			this.tableBanners.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableBanners.Size = new System.Drawing.Size(613, 0);
			this.tableBanners.TabIndex = 0;
			// 
			// panelParent
			// 
			this.panelParent.BackColor = System.Drawing.SystemColors.Control;
			this.panelParent.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
			this.panelParent.BorderWidth = 1;
			this.panelParent.Collapsed = false;
			this.panelParent.Controls.Add(this.tableLayoutPanel);
			this.panelParent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelParent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.panelParent.HeaderBeginColor = System.Drawing.SystemColors.Control;
			this.panelParent.HeaderEndColor = System.Drawing.SystemColors.ControlDark;
			this.panelParent.HeaderForeColor = System.Drawing.SystemColors.WindowText;
			this.panelParent.HeaderHeight = 25;
			this.panelParent.HeaderText = "<Server>";
			this.panelParent.HeaderText2 = "";
			this.panelParent.Icon = null;
			this.panelParent.IconTransparentColor = System.Drawing.Color.White;
			this.panelParent.Location = new System.Drawing.Point(0, 0);
			this.panelParent.Name = "panelParent";
			this.panelParent.Padding = new System.Windows.Forms.Padding(1, 26, 1, 2);
			this.panelParent.ShowButton = true;
			this.panelParent.Size = new System.Drawing.Size(613, 912);
			this.panelParent.TabIndex = 1;
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tableLayoutPanel.AutoSize = true;
			this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel.ColumnCount = 1;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Controls.Add(this.panelTabs, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.linkDoAction, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.sectionSummary, 0, 1);
			this.tableLayoutPanel.Location = new System.Drawing.Point(1, 26);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 4;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.Size = new System.Drawing.Size(610, 597);
			this.tableLayoutPanel.TabIndex = 1;
			// 
			// panelTabs
			// 
			this.panelTabs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelTabs.Controls.Add(this.tabsBackup_or_Restore);
			this.panelTabs.Location = new System.Drawing.Point(13, 239);
			this.panelTabs.Margin = new System.Windows.Forms.Padding(13, 0, 9, 0);
			this.panelTabs.Name = "panelTabs";
			this.panelTabs.Size = new System.Drawing.Size(588, 358);
			this.panelTabs.TabIndex = 2;
			// 
			// tabsBackup_or_Restore
			// 
			this.tabsBackup_or_Restore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tabsBackup_or_Restore.Controls.Add(this.tabBackup);
			this.tabsBackup_or_Restore.Controls.Add(this.tabRestore);
			this.tabsBackup_or_Restore.Location = new System.Drawing.Point(0, 0);
			this.tabsBackup_or_Restore.Name = "tabsBackup_or_Restore";
			this.tabsBackup_or_Restore.SelectedIndex = 0;
			this.tabsBackup_or_Restore.Size = new System.Drawing.Size(588, 311);
			this.tabsBackup_or_Restore.TabIndex = 5;
			// 
			// tabBackup
			// 
			this.tabBackup.Controls.Add(this.tableLayoutBackup);
			this.tabBackup.Location = new System.Drawing.Point(4, 22);
			this.tabBackup.Name = "tabBackup";
			this.tabBackup.Padding = new System.Windows.Forms.Padding(3);
			this.tabBackup.Size = new System.Drawing.Size(580, 285);
			this.tabBackup.TabIndex = 0;
			this.tabBackup.Text = "    Backups    ";
			this.tabBackup.UseVisualStyleBackColor = true;
			// 
			// tableLayoutBackup
			// 
			this.tableLayoutBackup.AutoSize = true;
			this.tableLayoutBackup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutBackup.ColumnCount = 1;
			this.tableLayoutBackup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutBackup.Controls.Add(this.scheduleSection, 0, 2);
			this.tableLayoutBackup.Controls.Add(this.sectionBackupHistory, 0, 3);
			this.tableLayoutBackup.Controls.Add(this.sectionLastErrors, 0, 4);
			this.tableLayoutBackup.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutBackup.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutBackup.Name = "tableLayoutBackup";
			this.tableLayoutBackup.RowCount = 6;
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutBackup.Size = new System.Drawing.Size(574, 633);
			this.tableLayoutBackup.TabIndex = 2;
			// 
			// scheduleSection
			// 
			this.scheduleSection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.scheduleSection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scheduleSection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.scheduleSection.Location = new System.Drawing.Point(3, 3);
			this.scheduleSection.Name = "scheduleSection";
			this.scheduleSection.Size = new System.Drawing.Size(568, 185);
			this.scheduleSection.TabIndex = 6;
			// 
			// sectionBackupHistory
			// 
			this.sectionBackupHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionBackupHistory.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.sectionBackupHistory.Location = new System.Drawing.Point(3, 194);
			this.sectionBackupHistory.Name = "sectionBackupHistory";
			this.sectionBackupHistory.Size = new System.Drawing.Size(568, 250);
			this.sectionBackupHistory.TabIndex = 3;
			// 
			// sectionLastErrors
			// 
			this.sectionLastErrors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.sectionLastErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionLastErrors.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.sectionLastErrors.Location = new System.Drawing.Point(3, 450);
			this.sectionLastErrors.Name = "sectionLastErrors";
			this.sectionLastErrors.Size = new System.Drawing.Size(568, 180);
			this.sectionLastErrors.TabIndex = 7;
			// 
			// tabRestore
			// 
			this.tabRestore.Controls.Add(this.tableLayoutRestore);
			this.tabRestore.Location = new System.Drawing.Point(4, 22);
			this.tabRestore.Name = "tabRestore";
			this.tabRestore.Padding = new System.Windows.Forms.Padding(3);
			this.tabRestore.Size = new System.Drawing.Size(580, 285);
			this.tabRestore.TabIndex = 1;
			this.tabRestore.Text = "    Scheduled Restores    ";
			this.tabRestore.UseVisualStyleBackColor = true;
			// 
			// tableLayoutRestore
			// 
			this.tableLayoutRestore.AutoSize = true;
			this.tableLayoutRestore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutRestore.ColumnCount = 1;
			this.tableLayoutRestore.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutRestore.Controls.Add(this.sectionScheduledRestoringTasks, 0, 0);
			this.tableLayoutRestore.Controls.Add(this.sectionRestoreHistory, 0, 1);
			this.tableLayoutRestore.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutRestore.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutRestore.Name = "tableLayoutRestore";
			this.tableLayoutRestore.RowCount = 3;
			this.tableLayoutRestore.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutRestore.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutRestore.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutRestore.Size = new System.Drawing.Size(574, 510);
			this.tableLayoutRestore.TabIndex = 3;
			// 
			// sectionScheduledRestoringTasks
			// 
			this.sectionScheduledRestoringTasks.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.sectionScheduledRestoringTasks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionScheduledRestoringTasks.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.sectionScheduledRestoringTasks.Location = new System.Drawing.Point(3, 3);
			this.sectionScheduledRestoringTasks.Name = "sectionScheduledRestoringTasks";
			this.sectionScheduledRestoringTasks.Size = new System.Drawing.Size(568, 178);
			this.sectionScheduledRestoringTasks.TabIndex = 0;
			// 
			// sectionRestoreHistory
			// 
			this.sectionRestoreHistory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionRestoreHistory.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.sectionRestoreHistory.Location = new System.Drawing.Point(3, 187);
			this.sectionRestoreHistory.Name = "sectionRestoreHistory";
			this.sectionRestoreHistory.Size = new System.Drawing.Size(568, 300);
			this.sectionRestoreHistory.TabIndex = 1;
			// 
			// linkDoAction
			// 
			this.linkDoAction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.linkDoAction.BackColor = System.Drawing.SystemColors.Info;
			this.linkDoAction.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.linkDoAction.InfoText = "<Info text>";
			this.linkDoAction.Location = new System.Drawing.Point(3, 3);
			this.linkDoAction.Name = "linkDoAction";
			this.linkDoAction.Picture = (System.Drawing.Image)resources.GetObject("linkDoAction.Picture");
			this.linkDoAction.Size = new System.Drawing.Size(604, 30);
			this.linkDoAction.TabIndex = 4;
			// 
			// sectionSummary
			// 
			this.sectionSummary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.sectionSummary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sectionSummary.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.sectionSummary.Location = new System.Drawing.Point(3, 39);
			this.sectionSummary.Name = "sectionSummary";
			this.sectionSummary.Size = new System.Drawing.Size(604, 197);
			this.sectionSummary.TabIndex = 4;
			// 
			// DashboardControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelParent);
			this.Controls.Add(this.labelEmpty);
			this.Controls.Add(this.panelBanners);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			this.Name = "DashboardControl";
			this.Size = new System.Drawing.Size(613, 912);
			this.panelBanners.ResumeLayout(false);
			this.panelParent.ResumeLayout(false);
			this.panelParent.PerformLayout();
			this.tableLayoutPanel.ResumeLayout(false);
			this.panelTabs.ResumeLayout(false);
			this.tabsBackup_or_Restore.ResumeLayout(false);
			this.tabBackup.ResumeLayout(false);
			this.tabBackup.PerformLayout();
			this.tableLayoutBackup.ResumeLayout(false);
			this.tabRestore.ResumeLayout(false);
			this.tabRestore.PerformLayout();
			this.tableLayoutRestore.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private TalreRix.GuiTool.UserControls.General.PanelEx panelParent;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		internal TalreRix.GuiTool.UserControls.MA.Dashboard.SummarySection sectionSummary;
		internal TalreRix.GuiTool.UserControls.General.SimpleInformer linkDoAction;
		private System.Windows.Forms.Label labelEmpty;
		private System.Windows.Forms.Panel panelBanners;
		private System.Windows.Forms.TableLayoutPanel tableBanners;
		private System.Windows.Forms.Panel panelTabs;
		public System.Windows.Forms.TabControl tabsBackup_or_Restore;
		private System.Windows.Forms.TabPage tabBackup;
		private System.Windows.Forms.TableLayoutPanel tableLayoutBackup;
		internal TalreRix.GuiTool.UserControls.MA.Dashboard.ScheduleSection scheduleSection;
		internal TalreRix.GuiTool.UserControls.MA.Dashboard.BackupHistorySection sectionBackupHistory;
		internal TalreRix.GuiTool.UserControls.MA.Dashboard.ErrorSetSection sectionLastErrors;
		private System.Windows.Forms.TabPage tabRestore;
		private System.Windows.Forms.TableLayoutPanel tableLayoutRestore;
		public TalreRix.GuiTool.UserControls.MA.Dashboard.RestoreScheduleSection sectionScheduledRestoringTasks;
		public TalreRix.GuiTool.UserControls.MA.Dashboard.RestoreHistorySection sectionRestoreHistory;
	}
}
