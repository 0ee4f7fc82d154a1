namespace TalreRix.GuiTool.Wizards.Views
{
    partial class UploadPageView
    {
        private System.Windows.Forms.Label labelInfo;
        internal System.Windows.Forms.CheckedListBox listLocations;
        private System.Windows.Forms.Panel panelExpiration;
        internal System.Windows.Forms.CheckBox checkExpire;
        internal TalreRix.GuiTool.Forms.UploadProviders.ListItems.ExpirationPeriodControl expirationPeriod;

        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.listLocations = new System.Windows.Forms.CheckedListBox();
            this.panelExpiration = new System.Windows.Forms.Panel();
            this.checkExpire = new System.Windows.Forms.CheckBox();
            this.expirationPeriod = new TalreRix.GuiTool.Forms.UploadProviders.ListItems.ExpirationPeriodControl();
            this.panelExpiration.SuspendLayout();
            this.SuspendLayout();
            //
            // labelInfo
            //
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(470, 40);
            //
            // listLocations
            //
            this.listLocations.CheckOnClick = true;
            this.listLocations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listLocations.Name = "listLocations";
            this.listLocations.TabIndex = 0;
            //
            // panelExpiration: the expiration period of the selected location's copies
            //
            this.panelExpiration.Controls.Add(this.checkExpire);
            this.panelExpiration.Controls.Add(this.expirationPeriod);
            this.panelExpiration.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelExpiration.Enabled = false;
            this.panelExpiration.Name = "panelExpiration";
            this.panelExpiration.Size = new System.Drawing.Size(470, 32);
            //
            // checkExpire
            //
            this.checkExpire.AutoSize = true;
            this.checkExpire.Location = new System.Drawing.Point(3, 8);
            this.checkExpire.Name = "checkExpire";
            this.checkExpire.TabIndex = 1;
            this.checkExpire.Text = "Remove the selected location's old copies:";
            //
            // expirationPeriod
            //
            this.expirationPeriod.Enabled = false;
            this.expirationPeriod.Location = new System.Drawing.Point(270, 5);
            this.expirationPeriod.Name = "expirationPeriod";
            this.expirationPeriod.TabIndex = 2;
            //
            // UploadPageView
            //
            this.Controls.Add(this.listLocations);
            this.Controls.Add(this.panelExpiration);
            this.Controls.Add(this.labelInfo);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "UploadPageView";
            this.Size = new System.Drawing.Size(470, 306);
            this.panelExpiration.ResumeLayout(false);
            this.panelExpiration.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
