/*
 * A wizard page that shows uploaded cloud databases, grouped by SQL server, in a tri-state
 * checkbox tree, along with fields for a passphrase and a download folder. Edits to the text boxes
 * are written straight into the shared wizard parameters. Checking a database node raises
 * DbCheckStateWasChanged, saying whether that server belongs to the wizard's current agent, and
 * then resets the data file preview. UpdateView, also run by the Refresh button, rebuilds the page
 * from the wizard data and reports stored ids that no longer exist as deselected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    internal class SelectCloudDbsView : UserControl
    {
        /// <summary>
        /// Raised for each database-node check change, and by UpdateView for stored ids missing
        /// from the uploads.
        /// </summary>
        public event EventHandler<Args<DbCheckState>> DbCheckStateWasChanged;

        /// <summary>
        /// Image indexes match the key order set in InitializeComponent: server image at 0,
        /// database image at 1.
        /// </summary>
        private const int IMG_SERVER = 0;
        private const int IMG_DATABASE = 1;
        /// <summary>
        /// Shared wizard state, read by UpdateView and written by the text and check handlers.
        /// </summary>
        private readonly ScheduleRestoreWizardData _Data;

        private TriStateTreeView treeDatabases;
        private ImageList imageList;
        private Label labelTree;
        private ToolStrip toolStrip;
        private Label labelDownloadTargetFolder;
        private Button buttonBrowseFolders;
        private TextBox textDownloadTargetFolder;
        private ToolStripButton buttonRefresh;
        private Label labelPassphrase;
        private TextBox textPassphrase;
        private IContainer components;

        public SelectCloudDbsView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
            // The passphrase is masked unless the ShowPasswords setting is on.
            bool showPassword = RegistryWorker.Instance.InternalVariables.ShowPasswords;
            textPassphrase.UseSystemPasswordChar = !showPassword;
            // Must run after InitializeComponent, because it subscribes to events of the controls
            // created there.
            LinkHanders();

            toolStrip.Renderer = new ToolStripRendererEx(false);
            toolStrip.BackColor = System.Drawing.Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectCloudDbsView));
            imageList = new ImageList(components);
            toolStrip = new ToolStrip();
            buttonRefresh = new ToolStripButton();
            labelTree = new Label();
            labelDownloadTargetFolder = new Label();
            buttonBrowseFolders = new Button();
            textDownloadTargetFolder = new TextBox();
            labelPassphrase = new Label();
            textPassphrase = new TextBox();
            treeDatabases = new TriStateTreeView();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "server.png");
            imageList.Images.SetKeyName(1, "data.png");
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { buttonRefresh });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(398, 25);
            toolStrip.TabIndex = 1;
            toolStrip.Text = "toolStrip1";
            // 
            // buttonRefresh
            // 
            buttonRefresh.Image = (Image)resources.GetObject("buttonRefresh.Image");
            buttonRefresh.ImageTransparentColor = Color.Magenta;
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(66, 22);
            buttonRefresh.Text = "Refresh";
            // 
            // labelTree
            // 
            labelTree.AutoSize = true;
            labelTree.Location = new Point(0, 33);
            labelTree.Name = "labelTree";
            labelTree.Size = new Size(204, 13);
            labelTree.TabIndex = 2;
            labelTree.Text = "Your account uploaded databases [msg]:";
            // 
            // labelDownloadTargetFolder
            // 
            labelDownloadTargetFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelDownloadTargetFolder.AutoSize = true;
            labelDownloadTargetFolder.Location = new Point(0, 293);
            labelDownloadTargetFolder.Name = "labelDownloadTargetFolder";
            labelDownloadTargetFolder.Size = new Size(185, 13);
            labelDownloadTargetFolder.TabIndex = 6;
            labelDownloadTargetFolder.Text = "Where to save downloaded backups:";
            // 
            // buttonBrowseFolders
            // 
            buttonBrowseFolders.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonBrowseFolders.Location = new Point(366, 310);
            buttonBrowseFolders.Name = "buttonBrowseFolders";
            buttonBrowseFolders.Size = new Size(32, 23);
            buttonBrowseFolders.TabIndex = 8;
            buttonBrowseFolders.Text = "...";
            buttonBrowseFolders.UseVisualStyleBackColor = true;
            // 
            // textDownloadTargetFolder
            // 
            textDownloadTargetFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textDownloadTargetFolder.Location = new Point(0, 312);
            textDownloadTargetFolder.Name = "textDownloadTargetFolder";
            textDownloadTargetFolder.Size = new Size(360, 21);
            textDownloadTargetFolder.TabIndex = 7;
            // 
            // labelPassphrase
            // 
            labelPassphrase.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelPassphrase.AutoSize = true;
            labelPassphrase.Location = new Point(3, 267);
            labelPassphrase.Name = "labelPassphrase";
            labelPassphrase.Size = new Size(66, 13);
            labelPassphrase.TabIndex = 4;
            labelPassphrase.Text = "Passphrase:";
            // 
            // textPassphrase
            // 
            textPassphrase.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            textPassphrase.Location = new Point(75, 264);
            textPassphrase.Name = "textPassphrase";
            textPassphrase.Size = new Size(170, 21);
            textPassphrase.TabIndex = 5;
            // 
            // treeDatabases
            // 
            treeDatabases.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeDatabases.CheckBoxes = true;
            treeDatabases.HideSelection = false;
            treeDatabases.ImageIndex = 0;
            treeDatabases.ImageList = imageList;
            treeDatabases.Location = new Point(0, 50);
            treeDatabases.Name = "treeDatabases";
            treeDatabases.SelectedImageIndex = 0;
            treeDatabases.Size = new Size(398, 199);
            treeDatabases.TabIndex = 3;
            treeDatabases.TriStateStyleProperty = TriStateTreeView.TriStateStyles.Installer;
            // 
            // SelectCloudDbsView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(labelPassphrase);
            Controls.Add(textPassphrase);
            Controls.Add(labelDownloadTargetFolder);
            Controls.Add(buttonBrowseFolders);
            Controls.Add(textDownloadTargetFolder);
            Controls.Add(toolStrip);
            Controls.Add(labelTree);
            Controls.Add(treeDatabases);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "SelectCloudDbsView";
            Size = new Size(398, 338);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private void LinkHanders()
        {
            treeDatabases.AfterCheck += new TreeViewEventHandler(treeDatabases_AfterCheck);
            buttonBrowseFolders.Click += new EventHandler(buttonBrowseFolders_Click);
            textDownloadTargetFolder.KeyDown += new KeyEventHandler(textDownloadTargetFolder_KeyDown);
            textDownloadTargetFolder.TextChanged += textDownloadTargetFolder_TextChanged;
            buttonRefresh.Click += new EventHandler(buttonRefresh_Click);

            // The passphrase is stored trimmed, so leading and trailing spaces are never saved.
            textPassphrase.TextChanged += (sender, e) =>
            {
                _Data.Parameters.Passphrase = textPassphrase.Text.Trim();
            };
        }

        private void textDownloadTargetFolder_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, including assignments from UpdateView and the browse
            // dialog, so Parameters always holds the trimmed box text.
            _Data.Parameters.DownloadTargetFolder = textDownloadTargetFolder.Text.Trim();
        }

        void buttonRefresh_Click(object sender, EventArgs e)
        {
            UpdateView();
        }

        void textDownloadTargetFolder_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press is suppressed, so the folder can change only through the browse
            // dialog or UpdateView.
            e.SuppressKeyPress = true;
        }

        void buttonBrowseFolders_Click(object sender, EventArgs e)
        {
            var selectedFolder = _Data.SelectFolderForWrite(ParentForm, "Target Download Folder[msg]", true, textDownloadTargetFolder.Text);

            // An empty result means the dialog was cancelled, so the current folder is kept.
            if (string.IsNullOrEmpty(selectedFolder))
            {
                return;
            }

            textDownloadTargetFolder.Text = selectedFolder;
        }

        void treeDatabases_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only database nodes carry CloudDatabaseInfo; server nodes hold UmsSqlServerInfo, so
            // toggling one of them raises nothing here.
            var cloudDataBase = e.Node.Tag as CloudDatabaseInfo;

            if (cloudDataBase != null)
            {
                var serverNode = e.Node.Parent;
                if (serverNode == null)
                {
                    return;
                }

                var sqlServer = serverNode.Tag as UmsSqlServerInfo;

                if (sqlServer == null)
                {
                    return;
                }

                var sqlServerAgentId = sqlServer.AgentId;
                var currentAgentId = _Data.SqlServerActor.Agent.Features.AgentId;
                // True when the database's server belongs to the agent the wizard is working with.
                bool isCurrentAgent = (sqlServerAgentId == currentAgentId);

                CheckStateWasChanged(
                    e.Node.Checked,
                    isCurrentAgent,
                    cloudDataBase.Id,
                    sqlServer.DisplayName,
                    cloudDataBase.DatabaseName);

                // The file preview depends on the selection, so it is cleared after each database
                // toggle.
                _Data.ResetDataFilesPreview();
            }
        }

        private void CheckStateWasChanged(bool selected, bool isCurrentAgent, int databaseId, string sqlServerName, string databaseName)
        {
            // With no subscribers, no DbCheckState is built.
            if(DbCheckStateWasChanged != null)
            {
                var dbRestoreState = new DbCheckState
                                         {
                                             DatabaseId = databaseId,
                                             IsCurrentAgent = isCurrentAgent,
                                             IsSelected = selected,
                                             SqlServerName = sqlServerName,
                                             DatabaseName = databaseName
                                         };

                DbCheckStateWasChanged(this, new Args<DbCheckState>(dbRestoreState));
            }
        }

        public void UpdateView()
        {
            // Setting Text fires the TextChanged handlers, which write the trimmed value back into
            // Parameters.
            textPassphrase.Text = _Data.Parameters.Passphrase;

            string folder = _Data.Parameters.DownloadTargetFolder;
            if (string.IsNullOrEmpty(folder))
            {
                // When no folder is stored, the scheduled-restore root is used; assigning it below
                // also stores it in Parameters.
                folder = DirLocator.GetScheduledRestoreRootFolder();
            }
            textDownloadTargetFolder.Text = folder;

            treeDatabases.Nodes.Clear();
            if ( _Data.Uploads_SqlServers != null)
            {
                // Stored selections as a set; ids are removed as they are matched to tree nodes.
                HashSet<int> allSelectedDatabaseIds = new HashSet<int>( _Data.Parameters.GetAllCloudDatabaseIds() );

                foreach (var server in _Data.Uploads_SqlServers)
                {
                    var serverNode = new ThreeStateTreeNode(server.DisplayName);
                    treeDatabases.Nodes.Add(serverNode);
                    serverNode.Tag = server;
                    serverNode.ImageIndex = serverNode.SelectedImageIndex = IMG_SERVER;
                    // Sorts the server's Databases array in place by name, so the wizard data
                    // keeps this order too.
                    Array.Sort(
                        server.Databases,
                        (CloudDatabaseInfo db1, CloudDatabaseInfo db2) =>
                            {
                                return db1.DatabaseName.CompareTo(db2.DatabaseName);
                            });
                    int selectedNodesForThisServer = 0;
                    foreach (var db in server.Databases)
                    {
                        var dbNode = new ThreeStateTreeNode(db.DatabaseName);
                        serverNode.AddNode(dbNode);
                        dbNode.Tag = db;
                        dbNode.ImageIndex = dbNode.SelectedImageIndex = IMG_DATABASE;
                        dbNode.Checked = allSelectedDatabaseIds.Contains(db.Id);
                        if (dbNode.Checked)
                        {
                            selectedNodesForThisServer++;
                            // Example: with stored ids {5, 7, 9} and uploads that contain only 5
                            // and 9, the set holds {7} after the loop.
                            allSelectedDatabaseIds.Remove(db.Id); //Remove after processing - this is important for state after the loop
                        }
                    }

                    // The server node is checked only when all of its databases are checked; a
                    // server with no databases gives 0 == 0, so it is checked as well.
                    if(selectedNodesForThisServer == server.Databases.Length)
                    {
                        serverNode.Checked = true;
                    }
                }
                // A single server is fully expanded; with several, only servers that have a
                // checked database are opened.
                if (_Data.Uploads_SqlServers.Length == 1)
                {
                    treeDatabases.ExpandAll();
                }
                else
                {
                    //Only expand servers, that contains checked items
                    foreach (TreeNode server in treeDatabases.Nodes)
                    {
                        if (server.Nodes.OfType<TreeNode>().Any(x => x.Checked))
                        {
                            server.Expand();
                        }
                    }
                }

                //all reminded selected databases are removed from repository
                //so we reset their state to "not selected"
                foreach (var deletedDbId in allSelectedDatabaseIds)
                {
                    // These ids have no server info, so they are reported as not the current
                    // agent, with empty names.
                    CheckStateWasChanged(false, false, deletedDbId, string.Empty, string.Empty);
                }
            }
        }
    }
}
