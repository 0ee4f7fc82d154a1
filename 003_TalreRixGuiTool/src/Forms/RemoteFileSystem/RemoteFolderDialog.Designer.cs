namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
    partial class RemoteFolderDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonNewFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.buttonLevelUp = new System.Windows.Forms.ToolStripButton();
            this.tabNetwork = new System.Windows.Forms.TabPage();
            this.networkPathControl = new NetworkPathControl();
            this.panelContent = new System.Windows.Forms.Panel();
            this.listView = new RemoteFileListView();
            this.panelLocal = new System.Windows.Forms.Panel();
            this.panelCustom = new System.Windows.Forms.Panel();
            this.checkSqlServerFolder = new System.Windows.Forms.CheckBox();
            this.checkDbFolder = new System.Windows.Forms.CheckBox();
            this.panelFolder = new System.Windows.Forms.Panel();
            this.textFolder = new System.Windows.Forms.TextBox();
            this.labelFolder = new System.Windows.Forms.Label();
            this.tabLocal = new System.Windows.Forms.TabPage();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.tabs = new System.Windows.Forms.TabControl();
            this.checkDateTime = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            this.tabNetwork.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelLocal.SuspendLayout();
            this.panelCustom.SuspendLayout();
            this.panelFolder.SuspendLayout();
            this.tabLocal.SuspendLayout();
            this.tabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonNewFolder
            // 
            this.buttonNewFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonNewFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonNewFolder.Name = "buttonNewFolder";
            this.buttonNewFolder.Size = new System.Drawing.Size(71, 22);
            this.buttonNewFolder.Text = "New Folder";
            this.buttonNewFolder.ToolTipText = "Create a new, empty folder";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonLevelUp,
            this.buttonNewFolder});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(576, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // buttonLevelUp
            // 
            this.buttonLevelUp.Image = global::TalreRix.GuiTool.Properties.Resources.folder_up;
            this.buttonLevelUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonLevelUp.Name = "buttonLevelUp";
            this.buttonLevelUp.Size = new System.Drawing.Size(42, 22);
            this.buttonLevelUp.Text = "Up";
            // 
            // tabNetwork
            // 
            this.tabNetwork.Controls.Add(this.networkPathControl);
            this.tabNetwork.Location = new System.Drawing.Point( 4, 22 );
            this.tabNetwork.Name = "tabNetwork";
            this.tabNetwork.Padding = new System.Windows.Forms.Padding(3);
            this.tabNetwork.Size = new System.Drawing.Size( 582, 378 );
            this.tabNetwork.TabIndex = 1;
            this.tabNetwork.Text = "Network";
            this.tabNetwork.UseVisualStyleBackColor = true;
            // 
            // networkPathControl
            // 
            this.networkPathControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.networkPathControl.Location = new System.Drawing.Point( 3, 3 );
            this.networkPathControl.Name = "networkPathControl";
            this.networkPathControl.Size = new System.Drawing.Size( 576, 372 );
            this.networkPathControl.TabIndex = 0;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.listView);
            this.panelContent.Controls.Add(this.toolStrip1);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(576, 302);
            this.panelContent.TabIndex = 3;
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.DrivesLevel = false;
            this.listView.Location = new System.Drawing.Point(0, 25);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(576, 277);
            this.listView.TabIndex = 2;
            // 
            // panelLocal
            // 
            this.panelLocal.Controls.Add(this.panelContent);
            this.panelLocal.Controls.Add(this.panelCustom);
            this.panelLocal.Controls.Add(this.panelFolder);
            this.panelLocal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLocal.Location = new System.Drawing.Point(3, 3);
            this.panelLocal.Name = "panelLocal";
            this.panelLocal.Size = new System.Drawing.Size(576, 398);
            this.panelLocal.TabIndex = 8;
            // 
            // panelCustom
            // 
            this.panelCustom.Controls.Add(this.checkDateTime);
            this.panelCustom.Controls.Add(this.checkSqlServerFolder);
            this.panelCustom.Controls.Add(this.checkDbFolder);
            this.panelCustom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCustom.Location = new System.Drawing.Point(0, 302);
            this.panelCustom.Name = "panelCustom";
            this.panelCustom.Size = new System.Drawing.Size(576, 72);
            this.panelCustom.TabIndex = 9;
            // 
            // checkSqlServerFolder
            // 
            this.checkSqlServerFolder.AutoSize = true;
            this.checkSqlServerFolder.Location = new System.Drawing.Point(0, 3);
            this.checkSqlServerFolder.Name = "checkSqlServerFolder";
            this.checkSqlServerFolder.Size = new System.Drawing.Size(205, 17);
            this.checkSqlServerFolder.TabIndex = 0;
            this.checkSqlServerFolder.Text = "Create directory for each SQL Server";
            this.checkSqlServerFolder.UseVisualStyleBackColor = true;
            // 
            // checkDbFolder
            // 
            this.checkDbFolder.AutoSize = true;
            this.checkDbFolder.Location = new System.Drawing.Point(0, 26);
            this.checkDbFolder.Name = "checkDbFolder";
            this.checkDbFolder.Size = new System.Drawing.Size(196, 17);
            this.checkDbFolder.TabIndex = 1;
            this.checkDbFolder.Text = "Create directory for each database";
            this.checkDbFolder.UseVisualStyleBackColor = true;
            // 
            // panelFolder
            // 
            this.panelFolder.BackColor = System.Drawing.Color.Transparent;
            this.panelFolder.Controls.Add(this.textFolder);
            this.panelFolder.Controls.Add(this.labelFolder);
            this.panelFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFolder.Location = new System.Drawing.Point(0, 374);
            this.panelFolder.Name = "panelFolder";
            this.panelFolder.Size = new System.Drawing.Size(576, 24);
            this.panelFolder.TabIndex = 4;
            // 
            // textFolder
            // 
            this.textFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFolder.BackColor = System.Drawing.SystemColors.Window;
            this.textFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textFolder.Location = new System.Drawing.Point(44, 6);
            this.textFolder.Name = "textFolder";
            this.textFolder.ReadOnly = true;
            this.textFolder.Size = new System.Drawing.Size(532, 14);
            this.textFolder.TabIndex = 7;
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(-3, 6);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(41, 13);
            this.labelFolder.TabIndex = 0;
            this.labelFolder.Text = "&Folder:";
            // 
            // tabLocal
            // 
            this.tabLocal.Controls.Add(this.panelLocal);
            this.tabLocal.Location = new System.Drawing.Point( 4, 22 );
            this.tabLocal.Name = "tabLocal";
            this.tabLocal.Padding = new System.Windows.Forms.Padding(3);
            this.tabLocal.Size = new System.Drawing.Size( 582, 404 );
            this.tabLocal.TabIndex = 0;
            this.tabLocal.Text = "Local Computer ";
            this.tabLocal.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bCancel.Location = new System.Drawing.Point(527, 453);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "Cancel";
            // 
            // bOK
            // 
            this.bOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bOK.Location = new System.Drawing.Point(446, 453);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 4;
            this.bOK.Text = "OK";
            // 
            // tabs
            // 
            this.tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabs.Controls.Add(this.tabLocal);
            this.tabs.Controls.Add(this.tabNetwork);
            this.tabs.Location = new System.Drawing.Point(12, 12);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(590, 430);
            this.tabs.TabIndex = 3;
            // 
            // checkDateTime
            // 
            this.checkDateTime.AutoSize = true;
            this.checkDateTime.Location = new System.Drawing.Point(0, 49);
            this.checkDateTime.Name = "checkDateTime";
            this.checkDateTime.Size = new System.Drawing.Size(158, 17);
            this.checkDateTime.TabIndex = 2;
            this.checkDateTime.Text = "Create \"datetime\" directory";
            this.checkDateTime.UseVisualStyleBackColor = true;
            // 
            // RemoteFolderDialog
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(614, 488);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.tabs);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 400);
            this.Name = "RemoteFolderDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RemoteFolderDialog";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabNetwork.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelLocal.ResumeLayout(false);
            this.panelCustom.ResumeLayout(false);
            this.panelCustom.PerformLayout();
            this.panelFolder.ResumeLayout(false);
            this.panelFolder.PerformLayout();
            this.tabLocal.ResumeLayout(false);
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripButton buttonNewFolder;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton buttonLevelUp;
        private System.Windows.Forms.TabPage tabNetwork;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelLocal;
        private System.Windows.Forms.TabPage tabLocal;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.CheckBox checkDateTime;
        private System.Windows.Forms.CheckBox checkSqlServerFolder;
        private System.Windows.Forms.Panel panelCustom;
        private NetworkPathControl networkPathControl;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.Panel panelFolder;
        private System.Windows.Forms.TextBox textFolder;
        private System.Windows.Forms.CheckBox checkDbFolder;
        private RemoteFileListView listView;
    }
}
