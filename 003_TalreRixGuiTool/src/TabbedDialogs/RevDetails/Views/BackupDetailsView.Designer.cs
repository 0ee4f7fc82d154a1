using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Views
{
    partial class BackupDetailsView
    {
        private System.ComponentModel.IContainer components = null;

        private TextBox textDetails;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.textDetails = new TextBox();
            this.SuspendLayout();
            // 
            // textDetails
            // 
            this.textDetails.Dock = DockStyle.Fill;
            this.textDetails.Multiline = true;
            this.textDetails.Name = "textDetails";
            this.textDetails.ReadOnly = true;
            this.textDetails.ScrollBars = ScrollBars.Vertical;
            this.textDetails.TabIndex = 0;
            // 
            // BackupDetailsView
            // 
            this.Controls.Add(this.textDetails);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "BackupDetailsView";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
