using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Views
{
    partial class RevRestoringLogView
    {
        private System.ComponentModel.IContainer components = null;

        private TextBox textLog;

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
            this.textLog = new TextBox();
            this.SuspendLayout();
            // 
            // textLog
            // 
            this.textLog.Dock = DockStyle.Fill;
            this.textLog.Multiline = true;
            this.textLog.Name = "textLog";
            this.textLog.ReadOnly = true;
            this.textLog.ScrollBars = ScrollBars.Vertical;
            this.textLog.TabIndex = 0;
            // 
            // RevRestoringLogView
            // 
            this.Controls.Add(this.textLog);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "RevRestoringLogView";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
