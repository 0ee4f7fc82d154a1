namespace TalreRix.GuiTool.Wizards.Views
{
    partial class UploadPageView
    {
        private System.Windows.Forms.Label labelInfo;
        internal System.Windows.Forms.CheckedListBox listLocations;

        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.listLocations = new System.Windows.Forms.CheckedListBox();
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
            // UploadPageView
            //
            this.Controls.Add(this.listLocations);
            this.Controls.Add(this.labelInfo);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "UploadPageView";
            this.Size = new System.Drawing.Size(470, 306);
            this.ResumeLayout(false);
        }
    }
}
