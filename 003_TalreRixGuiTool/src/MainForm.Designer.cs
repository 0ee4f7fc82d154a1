namespace TalreRix.GuiTool
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuFileRegister;
        private System.Windows.Forms.ToolStripMenuItem menuFileBackup;
        private System.Windows.Forms.ToolStripMenuItem menuFileConvert;
        private System.Windows.Forms.ToolStripMenuItem menuFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuRefresh;
        private System.Windows.Forms.ToolStripMenuItem menuAgent;
        internal System.Windows.Forms.ToolStripMenuItem menuAgentStart;
        internal System.Windows.Forms.ToolStripMenuItem menuAgentStop;
        internal System.Windows.Forms.ToolStripMenuItem menuAgentOptions;
        private System.Windows.Forms.ToolStripMenuItem menuFiles;
        private System.Windows.Forms.ToolStripMenuItem menuFilesBackupSettings;
        private System.Windows.Forms.ToolStripMenuItem menuFilesBackupStatus;
        private System.Windows.Forms.ToolStripMenuItem menuFilesDownload;
        private System.Windows.Forms.ToolStripMenuItem menuFilesDownloadStatus;
        // account: activation, the Help menu
        internal System.Windows.Forms.ToolStripMenuItem menuAgentActivate;
        internal System.Windows.Forms.ToolStripMenuItem menuAgentDeactivate;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerReactivate;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuHelpCheckUpdates;
        private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        // upload
        internal System.Windows.Forms.ToolStripMenuItem menuAgentUploadLocations;
        private System.Windows.Forms.ToolStrip toolMain;
        private System.Windows.Forms.ToolStripButton toolRefresh;
        internal System.Windows.Forms.ToolStripButton toolAgentStart;
        internal System.Windows.Forms.ToolStripButton toolAgentStop;
        private System.Windows.Forms.StatusStrip statusMain;
        internal System.Windows.Forms.ToolStripStatusLabel labelAgentState;
        private System.Windows.Forms.ContextMenuStrip menuTreeServer;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerBackup;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerStart;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerStop;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerRefresh;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerEdit;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerDelete;
        private System.Windows.Forms.ContextMenuStrip menuTreeDb;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbBackup;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbDeleteFromHistory;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbMakeActive;
        private System.Windows.Forms.ToolStripMenuItem menuFileDownloadManager;
        private System.Windows.Forms.ToolStripMenuItem menuFileDownload;
        // Schedule backups
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerSchedule;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerRunSchedule;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbSchedule;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbRunSchedule;
        private System.Windows.Forms.ToolStripMenuItem menuFileRestore;
        private System.Windows.Forms.ToolStripMenuItem menuFileRestoreManager;
        private System.Windows.Forms.ToolStripMenuItem menuTreeServerRestore;
        private System.Windows.Forms.ToolStripMenuItem menuTreeDbRestore;
        public TalreRix.GuiTool.UserControls.MainArea MA;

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
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileConvert = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileRestoreManager = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileDownloadManager = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDbRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgent = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentStart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentStop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilesBackupSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilesBackupStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilesDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilesDownloadStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentActivate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentDeactivate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerReactivate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpCheckUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAgentUploadLocations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMain = new System.Windows.Forms.ToolStrip();
            this.toolRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolAgentStart = new System.Windows.Forms.ToolStripButton();
            this.toolAgentStop = new System.Windows.Forms.ToolStripButton();
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.labelAgentState = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuTreeServer = new System.Windows.Forms.ContextMenuStrip();
            this.menuTreeServerBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerStart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerStop = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDb = new System.Windows.Forms.ContextMenuStrip();
            this.menuTreeDbBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDbDeleteFromHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDbMakeActive = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerSchedule = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeServerRunSchedule = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDbSchedule = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTreeDbRunSchedule = new System.Windows.Forms.ToolStripMenuItem();
            this.MA = new TalreRix.GuiTool.UserControls.MainArea();
            this.menuMain.SuspendLayout();
            this.toolMain.SuspendLayout();
            this.statusMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuView,
            this.menuAgent,
            this.menuFiles,
            this.menuHelp});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(984, 24);
            this.menuMain.TabIndex = 0;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileRegister,
            this.menuFileRestore,
            this.menuFileRestoreManager,
            this.menuFileDownload,
            this.menuFileDownloadManager,
            this.menuFileBackup,
            this.menuFileConvert,
            this.menuFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // menuFileRegister
            // 
            this.menuFileRegister.Name = "menuFileRegister";
            this.menuFileRegister.Text = "&Register SQL Server...";
            this.menuFileRegister.Click += new System.EventHandler(this.menuFileRegister_Click);
            // 
            // menuFileRestore (restore job)
            // 
            this.menuFileRestore.Name = "menuFileRestore";
            this.menuFileRestore.Text = "Restore Database";
            this.menuFileRestore.Click += new System.EventHandler(this.menuFileRestore_Click);
            // 
            // menuFileRestoreManager
            // 
            this.menuFileRestoreManager.Name = "menuFileRestoreManager";
            this.menuFileRestoreManager.Text = "Restore Manager";
            this.menuFileRestoreManager.Click += new System.EventHandler(this.menuFileRestoreManager_Click);
            // 
            // menuFileDownload (download job)
            // 
            this.menuFileDownload.Name = "menuFileDownload";
            this.menuFileDownload.Text = "Download";
            this.menuFileDownload.Click += new System.EventHandler(this.menuFileDownload_Click);
            // 
            // menuFileDownloadManager (download job)
            // 
            this.menuFileDownloadManager.Name = "menuFileDownloadManager";
            this.menuFileDownloadManager.Text = "Download Manager";
            this.menuFileDownloadManager.Click += new System.EventHandler(this.menuFileDownloadManager_Click);
            // 
            // menuFileBackup
            // 
            this.menuFileBackup.Name = "menuFileBackup";
            this.menuFileBackup.Text = "&Backup Database...";
            this.menuFileBackup.Click += new System.EventHandler(this.menuFileBackup_Click);
            // 
            // menuFileConvert
            // 
            this.menuFileConvert.Name = "menuFileConvert";
            this.menuFileConvert.Text = "Convert to a native SQL Server backup";
            this.menuFileConvert.Click += new System.EventHandler(this.menuFileConvert_Click);
            // 
            // menuFileExit
            // 
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Text = "E&xit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRefresh});
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            // 
            // menuRefresh
            // 
            this.menuRefresh.Name = "menuRefresh";
            this.menuRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.menuRefresh.Text = "&Refresh";
            this.menuRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
            // 
            // menuAgent
            // 
            this.menuAgent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAgentStart,
            this.menuAgentStop,
            this.menuAgentOptions,
            this.menuAgentActivate,
            this.menuAgentDeactivate,
            this.menuAgentUploadLocations});
            this.menuAgent.Name = "menuAgent";
            this.menuAgent.Text = "&Agent";
            // 
            // menuAgentStart
            // 
            this.menuAgentStart.Name = "menuAgentStart";
            this.menuAgentStart.Text = "&Start Agent";
            this.menuAgentStart.Click += new System.EventHandler(this.menuAgentStart_Click);
            // 
            // menuAgentStop
            // 
            this.menuAgentStop.Name = "menuAgentStop";
            this.menuAgentStop.Text = "S&top Agent";
            this.menuAgentStop.Click += new System.EventHandler(this.menuAgentStop_Click);
            // 
            // menuAgentOptions
            // 
            this.menuAgentOptions.Name = "menuAgentOptions";
            this.menuAgentOptions.Text = "&Options...";
            this.menuAgentOptions.Click += new System.EventHandler(this.menuAgentOptions_Click);
            // 
            // menuFiles
            // 
            this.menuFiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFilesBackupSettings,
            this.menuFilesBackupStatus,
            this.menuFilesDownload,
            this.menuFilesDownloadStatus});
            this.menuFiles.Name = "menuFiles";
            this.menuFiles.Text = "F&iles";
            // 
            // menuFilesBackupSettings
            // 
            this.menuFilesBackupSettings.Name = "menuFilesBackupSettings";
            this.menuFilesBackupSettings.Text = "Files &Backup Settings...";
            this.menuFilesBackupSettings.Click += new System.EventHandler(this.menuFilesBackupSettings_Click);
            // 
            // menuFilesBackupStatus
            // 
            this.menuFilesBackupStatus.Name = "menuFilesBackupStatus";
            this.menuFilesBackupStatus.Text = "Files Backup &Status...";
            this.menuFilesBackupStatus.Click += new System.EventHandler(this.menuFilesBackupStatus_Click);
            // 
            // menuFilesDownload
            // 
            this.menuFilesDownload.Name = "menuFilesDownload";
            this.menuFilesDownload.Text = "&Download Files...";
            this.menuFilesDownload.Click += new System.EventHandler(this.menuFilesDownload_Click);
            // 
            // menuFilesDownloadStatus
            // 
            this.menuFilesDownloadStatus.Name = "menuFilesDownloadStatus";
            this.menuFilesDownloadStatus.Text = "File Download S&tatus...";
            this.menuFilesDownloadStatus.Click += new System.EventHandler(this.menuFilesDownloadStatus_Click);
            // 
            // menuAgentActivate
            // 
            this.menuAgentActivate.Name = "menuAgentActivate";
            this.menuAgentActivate.Text = "&Activate SQL Cloud Backup...";
            this.menuAgentActivate.Click += new System.EventHandler(this.menuAgentActivate_Click);
            // 
            // menuAgentDeactivate
            // 
            this.menuAgentDeactivate.Name = "menuAgentDeactivate";
            this.menuAgentDeactivate.Text = "&Deactivate agent...";
            this.menuAgentDeactivate.Click += new System.EventHandler(this.menuAgentDeactivate_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpCheckUpdates,
            this.menuHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Text = "&Help";
            // 
            // menuHelpCheckUpdates
            // 
            this.menuHelpCheckUpdates.Name = "menuHelpCheckUpdates";
            this.menuHelpCheckUpdates.Text = "Check for &Updates...";
            this.menuHelpCheckUpdates.Click += new System.EventHandler(this.menuHelpCheckUpdates_Click);
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Text = "&About...";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // menuAgentUploadLocations
            // 
            this.menuAgentUploadLocations.Name = "menuAgentUploadLocations";
            this.menuAgentUploadLocations.Text = "&FTP Servers...";
            this.menuAgentUploadLocations.Click += new System.EventHandler(this.menuAgentUploadLocations_Click);
            // 
            // toolMain
            // 
            this.toolMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolRefresh,
            this.toolAgentStart,
            this.toolAgentStop});
            this.toolMain.Location = new System.Drawing.Point(0, 24);
            this.toolMain.Name = "toolMain";
            this.toolMain.Size = new System.Drawing.Size(984, 25);
            this.toolMain.TabIndex = 1;
            // 
            // toolRefresh
            // 
            this.toolRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolRefresh.Name = "toolRefresh";
            this.toolRefresh.Text = "Refresh";
            this.toolRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
            // 
            // toolAgentStart
            // 
            this.toolAgentStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolAgentStart.Name = "toolAgentStart";
            this.toolAgentStart.Text = "Start Agent";
            this.toolAgentStart.Click += new System.EventHandler(this.menuAgentStart_Click);
            // 
            // toolAgentStop
            // 
            this.toolAgentStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolAgentStop.Name = "toolAgentStop";
            this.toolAgentStop.Text = "Stop Agent";
            this.toolAgentStop.Click += new System.EventHandler(this.menuAgentStop_Click);
            // 
            // statusMain
            // 
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelAgentState});
            this.statusMain.Location = new System.Drawing.Point(0, 689);
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(984, 22);
            this.statusMain.TabIndex = 3;
            // 
            // labelAgentState
            // 
            this.labelAgentState.Name = "labelAgentState";
            this.labelAgentState.Text = "";
            // 
            // menuTreeServer
            // 
            this.menuTreeServer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTreeServerBackup,
            this.menuTreeServerStart,
            this.menuTreeServerStop,
            this.menuTreeServerRefresh,
            this.menuTreeServerEdit,
            this.menuTreeServerDelete,
            this.menuTreeServerReactivate,
            this.menuTreeServerSchedule,
            this.menuTreeServerRunSchedule,
            this.menuTreeServerRestore});
            this.menuTreeServer.Name = "menuTreeServer";
            this.menuTreeServer.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuTreeServer_ItemClicked);
            // 
            // menuTreeServerBackup
            // 
            this.menuTreeServerBackup.Name = "menuTreeServerBackup";
            this.menuTreeServerBackup.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Backup;
            this.menuTreeServerBackup.Text = "&Backup...";
            // 
            // menuTreeServerStart
            // 
            this.menuTreeServerStart.Name = "menuTreeServerStart";
            this.menuTreeServerStart.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Start;
            this.menuTreeServerStart.Text = "&Start Agent";
            // 
            // menuTreeServerStop
            // 
            this.menuTreeServerStop.Name = "menuTreeServerStop";
            this.menuTreeServerStop.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Stop;
            this.menuTreeServerStop.Text = "S&top Agent";
            // 
            // menuTreeServerRefresh
            // 
            this.menuTreeServerRefresh.Name = "menuTreeServerRefresh";
            this.menuTreeServerRefresh.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Refresh;
            this.menuTreeServerRefresh.Text = "&Refresh";
            // 
            // menuTreeServerEdit
            // 
            this.menuTreeServerEdit.Name = "menuTreeServerEdit";
            this.menuTreeServerEdit.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.EditRegistration;
            this.menuTreeServerEdit.Text = "&Edit Registration...";
            // 
            // menuTreeServerDelete
            // 
            this.menuTreeServerDelete.Name = "menuTreeServerDelete";
            this.menuTreeServerDelete.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.DeleteRegistration;
            this.menuTreeServerDelete.Text = "&Delete Registration...";
            // 
            // menuTreeServerReactivate
            // 
            this.menuTreeServerReactivate.Name = "menuTreeServerReactivate";
            this.menuTreeServerReactivate.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Reactivate;
            this.menuTreeServerReactivate.Text = "Re&activate...";
            // 
            // menuTreeServerSchedule
            // 
            this.menuTreeServerSchedule.Name = "menuTreeServerSchedule";
            this.menuTreeServerSchedule.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.AddSchedule;
            this.menuTreeServerSchedule.Text = "S&chedule Backup...";
            // 
            // menuTreeServerRunSchedule
            // 
            this.menuTreeServerRunSchedule.Name = "menuTreeServerRunSchedule";
            this.menuTreeServerRunSchedule.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.RunScheduledBackup;
            this.menuTreeServerRunSchedule.Text = "Ru&n Scheduled Backup...";
            // menuTreeServerRestore
            // 
            this.menuTreeServerRestore.Name = "menuTreeServerRestore";
            this.menuTreeServerRestore.Tag = TalreRix.GuiTool.UserControls.DashboardTreeServerAction.Restore;
            this.menuTreeServerRestore.Text = "Re&store...";
            // 
            // menuTreeDb
            // 
            this.menuTreeDb.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTreeDbBackup,
            this.menuTreeDbDeleteFromHistory,
            this.menuTreeDbMakeActive,
            this.menuTreeDbSchedule,
            this.menuTreeDbRunSchedule,
            this.menuTreeDbRestore});
            this.menuTreeDb.Name = "menuTreeDb";
            this.menuTreeDb.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuTreeDb_ItemClicked);
            // 
            // menuTreeDbBackup
            // 
            this.menuTreeDbBackup.Name = "menuTreeDbBackup";
            this.menuTreeDbBackup.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.Backup;
            this.menuTreeDbBackup.Text = "&Backup...";
            // 
            // menuTreeDbDeleteFromHistory
            // 
            this.menuTreeDbDeleteFromHistory.Name = "menuTreeDbDeleteFromHistory";
            this.menuTreeDbDeleteFromHistory.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.DeleteFromHistory;
            this.menuTreeDbDeleteFromHistory.Text = "&Delete from History";
            // 
            // menuTreeDbMakeActive
            // 
            this.menuTreeDbMakeActive.Name = "menuTreeDbMakeActive";
            this.menuTreeDbMakeActive.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.MakeActive;
            this.menuTreeDbMakeActive.Text = "&Make Active";
            // 
            // menuTreeDbSchedule
            // 
            this.menuTreeDbSchedule.Name = "menuTreeDbSchedule";
            this.menuTreeDbSchedule.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.AddEditSchedule;
            this.menuTreeDbSchedule.Text = "S&chedule Backup...";
            // 
            // menuTreeDbRunSchedule
            // 
            this.menuTreeDbRunSchedule.Name = "menuTreeDbRunSchedule";
            this.menuTreeDbRunSchedule.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.RunScheduledBackup;
            this.menuTreeDbRunSchedule.Text = "Ru&n Scheduled Backup...";
            // menuTreeDbRestore
            // 
            this.menuTreeDbRestore.Name = "menuTreeDbRestore";
            this.menuTreeDbRestore.Tag = TalreRix.GuiTool.UserControls.DashboardTreeDbAction.Restore;
            this.menuTreeDbRestore.Text = "Re&store...";
            // 
            // MA
            // 
            this.MA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MA.Location = new System.Drawing.Point(0, 49);
            this.MA.Name = "MA";
            this.MA.Size = new System.Drawing.Size(984, 640);
            this.MA.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(984, 711);
            this.Controls.Add(this.MA);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.toolMain);
            this.Controls.Add(this.menuMain);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MainMenuStrip = this.menuMain;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SQL Cloud Backup";
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.toolMain.ResumeLayout(false);
            this.toolMain.PerformLayout();
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
