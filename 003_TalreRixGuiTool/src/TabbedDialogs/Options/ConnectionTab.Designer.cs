using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    partial class ConnectionTab
    {
        private System.ComponentModel.IContainer components = null;

        private Label labelPort;
        private NumericUpDown numericPort;
        private CheckBox checkLocalOnly;
        private CheckBox checkFirewall;
        private Label labelNote;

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
            this.labelPort = new Label();
            this.numericPort = new NumericUpDown();
            this.checkLocalOnly = new CheckBox();
            this.checkFirewall = new CheckBox();
            this.labelNote = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new Point(10, 17);
            this.labelPort.Name = "labelPort";
            this.labelPort.Text = "&Port:";
            // 
            // numericPort
            // 
            this.numericPort.Location = new Point(100, 14);
            this.numericPort.Maximum = 65535;
            this.numericPort.Minimum = 1;
            this.numericPort.Name = "numericPort";
            this.numericPort.Size = new Size(80, 21);
            this.numericPort.TabIndex = 1;
            this.numericPort.Value = 18095;
            // 
            // checkLocalOnly
            // 
            this.checkLocalOnly.AutoSize = true;
            this.checkLocalOnly.Location = new Point(10, 47);
            this.checkLocalOnly.Name = "checkLocalOnly";
            this.checkLocalOnly.TabIndex = 2;
            this.checkLocalOnly.Text = "Allow &local connections only";
            // 
            // checkFirewall
            // 
            this.checkFirewall.AutoSize = true;
            this.checkFirewall.Location = new Point(10, 72);
            this.checkFirewall.Name = "checkFirewall";
            this.checkFirewall.TabIndex = 3;
            this.checkFirewall.Text = "Add an exception to the Windows &Firewall";
            // 
            // labelNote
            // 
            this.labelNote.Location = new Point(10, 105);
            this.labelNote.Name = "labelNote";
            this.labelNote.Size = new Size(440, 30);
            this.labelNote.Text = "These settings can be changed on the computer where the agent is installed.";
            this.labelNote.Visible = false;
            // 
            // ConnectionTab
            // 
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.numericPort);
            this.Controls.Add(this.checkLocalOnly);
            this.Controls.Add(this.checkFirewall);
            this.Controls.Add(this.labelNote);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "ConnectionTab";
            this.Size = new Size(460, 290);
            ((System.ComponentModel.ISupportInitialize)(this.numericPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
