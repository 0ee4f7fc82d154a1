namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    partial class SelectDownloadActorView
    {
        private System.Windows.Forms.Label labelServers;
        private System.Windows.Forms.ListBox listServers;

        private void InitializeComponent()
        {
            this.labelServers = new System.Windows.Forms.Label();
            this.listServers = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // labelServers
            // 
            this.labelServers.AutoSize = true;
            this.labelServers.Location = new System.Drawing.Point(8, 8);
            this.labelServers.Name = "labelServers";
            this.labelServers.Text = "Download the files to the computer of this SQL Server:";
            // 
            // listServers
            // 
            this.listServers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listServers.Location = new System.Drawing.Point(11, 30);
            this.listServers.Name = "listServers";
            this.listServers.Size = new System.Drawing.Size(440, 160);
            this.listServers.TabIndex = 1;
            // 
            // SelectDownloadActorView
            // 
            this.Controls.Add(this.listServers);
            this.Controls.Add(this.labelServers);
            this.Name = "SelectDownloadActorView";
            this.Size = new System.Drawing.Size(464, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
