using System.Text;
using System.Windows.Forms;
using System.Drawing;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Pages
{
    partial class FileBackupTab : UserControl, IOptionsTabView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBackupTab));
            this.checkEnableFileBackup = new System.Windows.Forms.CheckBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.panelInformer = new System.Windows.Forms.Panel();
            this.banner = new TalreRix.GuiTool.UserControls.General.BannerControl();
            this.panelContent.SuspendLayout();
            this.panelInformer.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkEnableFileBackup
            // 
            this.checkEnableFileBackup.AutoSize = true;
            this.checkEnableFileBackup.Location = new System.Drawing.Point(5, 84);
            this.checkEnableFileBackup.Name = "checkEnableFileBackup";
            this.checkEnableFileBackup.Size = new System.Drawing.Size(130, 17);
            this.checkEnableFileBackup.TabIndex = 11;
            this.checkEnableFileBackup.Text = "<Enable File Backup>";
            this.checkEnableFileBackup.UseVisualStyleBackColor = true;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.checkEnableFileBackup);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(10, 57);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(439, 142);
            this.panelContent.TabIndex = 13;
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDescription.Location = new System.Drawing.Point(2, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(434, 69);
            this.labelDescription.TabIndex = 12;
            this.labelDescription.Text = resources.GetString("labelDescription.Text");
            // 
            // panelInformer
            // 
            this.panelInformer.Controls.Add(this.banner);
            this.panelInformer.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInformer.Location = new System.Drawing.Point(10, 10);
            this.panelInformer.Name = "panelInformer";
            this.panelInformer.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panelInformer.Size = new System.Drawing.Size(439, 47);
            this.panelInformer.TabIndex = 14;
            // 
            // banner
            // 
            this.banner.BackColor = System.Drawing.SystemColors.Info;
            this.banner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.banner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.banner.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.banner.Location = new System.Drawing.Point(0, 0);
            this.banner.Name = "banner";
            this.banner.Size = new System.Drawing.Size(439, 35);
            this.banner.TabIndex = 14;
            // 
            // FileBackupTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelInformer);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "FileBackupTab";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.Size = new System.Drawing.Size(459, 209);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelInformer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CheckBox checkEnableFileBackup;
        private Panel panelContent;
        private Label labelDescription;
        private Panel panelInformer;
        private BannerControl banner;

    }
}
