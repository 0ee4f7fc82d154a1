/*
 * Shows the final wizard page. DisplaySummaryInfo formats the chosen target, the compression and
 * encryption settings, and the active upload locations into a read-only text box. After the backup
 * runs, AfterBackup reports its outcome through the wizard's informer.
 */
namespace TalreRix.GuiTool.Wizards.Backup.PageView
{
    using System.Windows.Forms;
    using System.Text;
    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.Utils;
    using TalreRix.SharedLocalBLL.DAL;
    using TalreRix.SharedLocalBLL.Downloading;

    internal class SummaryPageView : UserControl
    {
        private BackupWizardData _Data;

        #region Designer
        private System.Windows.Forms.Panel panelBody;
        private TextBox textSummary;
        private System.Windows.Forms.Label labelSummary;
        private ProgressBar progressBar;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBody = new System.Windows.Forms.Panel();
            this.textSummary = new System.Windows.Forms.TextBox();
            this.labelSummary = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.textSummary);
            this.panelBody.Controls.Add(this.labelSummary);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 23);
            this.panelBody.Name = "panelBody";
            this.panelBody.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.panelBody.Size = new System.Drawing.Size(400, 277);
            this.panelBody.TabIndex = 5;
            // 
            // textSummary
            // 
            this.textSummary.BackColor = System.Drawing.SystemColors.Control;
            this.textSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textSummary.Location = new System.Drawing.Point(0, 18);
            this.textSummary.Multiline = true;
            this.textSummary.Name = "textSummary";
            this.textSummary.ReadOnly = true;
            this.textSummary.Size = new System.Drawing.Size(400, 259);
            this.textSummary.TabIndex = 3;
            // 
            // labelSummary
            // 
            this.labelSummary.AutoSize = true;
            this.labelSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSummary.Location = new System.Drawing.Point(0, 5);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(53, 13);
            this.labelSummary.TabIndex = 2;
            this.labelSummary.Text = "Summary:";
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(400, 23);
            this.progressBar.TabIndex = 4;
            this.progressBar.Visible = false;
            // 
            // SummaryPageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.progressBar);
            this.Name = "SummaryPageView";
            this.Size = new System.Drawing.Size(400, 300);
            this.panelBody.ResumeLayout(false);
            this.panelBody.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public SummaryPageView(BackupWizardData data)
        {
            _Data = data;
            InitializeComponent();
        }

        public void DisplaySummaryInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Backup database {0}.{1} to file {2}.\r\n", this._Data.ConnectionSettings.Instance, this._Data.ConnectionSettings.Database, this._Data.RevisionFileName);
            sb.AppendFormat("Compression - {0}.\r\n", this._Data.Compress ? "enabled" : "disabled");
            sb.AppendFormat("Encryption - {0}.\r\n", this._Data.Encrypt ? "enabled" : "disabled");

            // upload locations
            if (this._Data.UploadLocationData != null)
                foreach (BaseUploadTaskInfo upload in this._Data.UploadLocationData)
                {
                    if (upload.Status == CommonStatus.Active)
                    {
                        sb.AppendLine(" - " + upload.GetSummary());
                    }
                }
            this.textSummary.Text = sb.ToString();
        }

        public void AfterBackup(IWizardInformer informer, ServiceQueryResult result)
        {
            // Hides any earlier message first, so after a successful backup no stale message stays
            // visible and only an error is shown.
            informer.HideInformer();
            if (!string.IsNullOrEmpty(result.Error))
                informer.ShowError(result.Error);
        }
    }
}
