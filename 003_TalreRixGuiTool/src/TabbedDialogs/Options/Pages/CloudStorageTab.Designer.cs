using System.Windows.Forms;
using System.Drawing;
using TalreRix.SharedLocalBLL;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.UserControls.General;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Pages
{
    partial class CloudStorageTab : UserControl, IOptionsTabView
    {
        private System.ComponentModel.IContainer components = null;
        SqlServerItem _Server;
        CloudStorageTabData _Data;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelContent = new System.Windows.Forms.Panel();
            this.infoIcon = new TalreRix.GuiTool.UserControls.General.InfoIcon();
            this.labelIntro = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonAutoSelect = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.comboStorages = new System.Windows.Forms.ComboBox();
            this.labelRegion = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.infoIcon);
            this.panelContent.Controls.Add(this.labelIntro);
            this.panelContent.Controls.Add(this.labelInfo);
            this.panelContent.Controls.Add(this.buttonAutoSelect);
            this.panelContent.Controls.Add(this.buttonTest);
            this.panelContent.Controls.Add(this.comboStorages);
            this.panelContent.Controls.Add(this.labelRegion);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(461, 284);
            this.panelContent.TabIndex = 1;
            // 
            // infoIcon
            // 
            this.infoIcon.BackColor = System.Drawing.Color.Transparent;
            this.infoIcon.Location = new System.Drawing.Point(9, 129);
            this.infoIcon.Name = "infoIcon";
            this.infoIcon.Size = new System.Drawing.Size(19, 19);
            this.infoIcon.TabIndex = 6;
            // 
            // labelIntro
            // 
            this.labelIntro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIntro.Location = new System.Drawing.Point(10, 10);
            this.labelIntro.Name = "labelIntro";
            this.labelIntro.Size = new System.Drawing.Size(427, 26);
            this.labelIntro.TabIndex = 0;
            this.labelIntro.Text = "You can test speed for all regions and select the fastest automatilcally or selec" +
                "t a region manually. You can change the selected region anytime.";
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(25, 130);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(369, 13);
            this.labelInfo.TabIndex = 5;
            this.labelInfo.Text = "Be aware that we will store 3 copies of your backups in the selected region.";
            // 
            // buttonAutoSelect
            // 
            this.buttonAutoSelect.Location = new System.Drawing.Point(10, 44);
            this.buttonAutoSelect.Name = "buttonAutoSelect";
            this.buttonAutoSelect.Size = new System.Drawing.Size(168, 23);
            this.buttonAutoSelect.TabIndex = 1;
            this.buttonAutoSelect.Text = "&Auto select a fastest storage...";
            this.buttonAutoSelect.UseVisualStyleBackColor = true;
            // 
            // buttonTest
            // 
            this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTest.Location = new System.Drawing.Point(346, 90);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(91, 23);
            this.buttonTest.TabIndex = 4;
            this.buttonTest.Text = "&Test Speed";
            this.buttonTest.UseVisualStyleBackColor = true;
            // 
            // comboStorages
            // 
            this.comboStorages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboStorages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStorages.FormattingEnabled = true;
            this.comboStorages.Location = new System.Drawing.Point(10, 91);
            this.comboStorages.Name = "comboStorages";
            this.comboStorages.Size = new System.Drawing.Size(330, 21);
            this.comboStorages.TabIndex = 3;
            // 
            // labelRegion
            // 
            this.labelRegion.AutoSize = true;
            this.labelRegion.Location = new System.Drawing.Point(10, 75);
            this.labelRegion.Name = "labelRegion";
            this.labelRegion.Size = new System.Drawing.Size(40, 13);
            this.labelRegion.TabIndex = 2;
            this.labelRegion.Text = "&Region";
            // 
            // CloudStorageTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelContent);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "CloudStorageTab";
            this.Size = new System.Drawing.Size(461, 284);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }

        private Panel panelContent;
        private ComboBox comboStorages;
        private Label labelRegion;
        private Button buttonAutoSelect;
        private Label labelIntro;
        private Label labelInfo;
        private InfoIcon infoIcon;
        private Button buttonTest;
    }
}
