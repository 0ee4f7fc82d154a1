using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    partial class AdvancedTab
    {
        private System.ComponentModel.IContainer components = null;

        private CheckBox checkValidateIntegrity;
        private Label labelCpuUsage;
        private NumericUpDown numericCpuUsage;
        private CheckBox checkSendErrorReports;
        private CheckBox checkDisableAD;
        private Label labelHistory;
        private NumericUpDown numericHistory;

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
            this.checkValidateIntegrity = new CheckBox();
            this.labelCpuUsage = new Label();
            this.numericCpuUsage = new NumericUpDown();
            this.checkSendErrorReports = new CheckBox();
            this.checkDisableAD = new CheckBox();
            this.labelHistory = new Label();
            this.numericHistory = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericCpuUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // checkValidateIntegrity
            // 
            this.checkValidateIntegrity.AutoSize = true;
            this.checkValidateIntegrity.Location = new Point(10, 14);
            this.checkValidateIntegrity.Name = "checkValidateIntegrity";
            this.checkValidateIntegrity.TabIndex = 1;
            this.checkValidateIntegrity.Text = "&Validate the integrity of backups";
            // 
            // labelCpuUsage
            // 
            this.labelCpuUsage.AutoSize = true;
            this.labelCpuUsage.Location = new Point(28, 42);
            this.labelCpuUsage.Name = "labelCpuUsage";
            this.labelCpuUsage.Text = "CPU usage while validating (%):";
            // 
            // numericCpuUsage
            // 
            this.numericCpuUsage.Location = new Point(220, 40);
            this.numericCpuUsage.Minimum = 1;
            this.numericCpuUsage.Maximum = 100;
            this.numericCpuUsage.Name = "numericCpuUsage";
            this.numericCpuUsage.Size = new Size(60, 21);
            this.numericCpuUsage.TabIndex = 2;
            this.numericCpuUsage.Value = 50;
            // 
            // checkSendErrorReports
            // 
            this.checkSendErrorReports.AutoSize = true;
            this.checkSendErrorReports.Location = new Point(10, 74);
            this.checkSendErrorReports.Name = "checkSendErrorReports";
            this.checkSendErrorReports.TabIndex = 3;
            this.checkSendErrorReports.Text = "Send &error reports";
            // 
            // checkDisableAD
            // 
            this.checkDisableAD.AutoSize = true;
            this.checkDisableAD.Location = new Point(10, 99);
            this.checkDisableAD.Name = "checkDisableAD";
            this.checkDisableAD.TabIndex = 4;
            this.checkDisableAD.Text = "&Hide features that are not supported in your plan";
            // 
            // labelHistory
            // 
            this.labelHistory.AutoSize = true;
            this.labelHistory.Location = new Point(10, 132);
            this.labelHistory.Name = "labelHistory";
            this.labelHistory.Text = "Keep the &history for (months):";
            // 
            // numericHistory
            // 
            this.numericHistory.Location = new Point(220, 130);
            this.numericHistory.Minimum = 1;
            this.numericHistory.Maximum = 120;
            this.numericHistory.Name = "numericHistory";
            this.numericHistory.Size = new Size(60, 21);
            this.numericHistory.TabIndex = 5;
            this.numericHistory.Value = 12;
            // 
            // AdvancedTab
            // 
            this.Controls.Add(this.checkValidateIntegrity);
            this.Controls.Add(this.labelCpuUsage);
            this.Controls.Add(this.numericCpuUsage);
            this.Controls.Add(this.checkSendErrorReports);
            this.Controls.Add(this.checkDisableAD);
            this.Controls.Add(this.labelHistory);
            this.Controls.Add(this.numericHistory);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "AdvancedTab";
            this.Size = new Size(460, 290);
            ((System.ComponentModel.ISupportInitialize)(this.numericCpuUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericHistory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
