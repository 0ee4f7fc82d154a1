namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Views
{
    partial class SelectStorageView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.listStorages = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(450, 20);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Select the storage region your backups will be uploaded to:";
            // 
            // listStorages
            // 
            this.listStorages.DisplayMember = "Name";
            this.listStorages.Location = new System.Drawing.Point(0, 25);
            this.listStorages.Name = "listStorages";
            this.listStorages.Size = new System.Drawing.Size(450, 150);
            this.listStorages.TabIndex = 1;
            // 
            // SelectStorageView
            // 
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.listStorages);
            this.Name = "SelectStorageView";
            this.Size = new System.Drawing.Size(450, 250);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelInfo;
        internal System.Windows.Forms.ListBox listStorages;
    }
}
