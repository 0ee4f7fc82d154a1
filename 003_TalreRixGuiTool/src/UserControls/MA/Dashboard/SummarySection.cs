/*
 * Hosts a collapsible titled panel holding a summary info control and keeps this control's height
 * in step with it. New summary content is passed to the inner control, then the section resizes;
 * collapsing shrinks it to the panel's collapsed height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    public class SummarySection : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        internal TalreRix.GuiTool.UserControls.General.PanelEx2 panelSummary;
        internal SummaryInfoControl summaryInfo;

        public SummarySection()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent so the panel exists; without it, toggling
            // collapse would leave the height unchanged.
            panelSummary.CollapseChanged += new EventHandler(panelSummary_CollapseChanged);
        }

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
            this.panelSummary = new TalreRix.GuiTool.UserControls.General.PanelEx2();
            this.summaryInfo = new SummaryInfoControl();
            this.panelSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSummary
            // 
            this.panelSummary.AutoSize = true;
            this.panelSummary.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelSummary.Collapsed = false;
            this.panelSummary.CollapsedHeight = 25;
            this.panelSummary.Controls.Add(this.summaryInfo);
            this.panelSummary.Dock = DockStyle.Fill;
            this.panelSummary.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.panelSummary.Location = new Point(0, 0);
            this.panelSummary.Name = "panelSummary";
            this.panelSummary.Size = new Size(705, 246);
            this.panelSummary.SubTitle = "";
            this.panelSummary.TabIndex = 1;
            this.panelSummary.Title = "Summary:";
            // 
            // summaryInfo
            // 
            this.summaryInfo.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.summaryInfo.BackColor = SystemColors.Window;
            this.summaryInfo.BorderStyle = BorderStyle.FixedSingle;
            this.summaryInfo.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.summaryInfo.Location = new Point(10, 30);
            this.summaryInfo.Name = "summaryInfo";
            this.summaryInfo.Size = new Size(687, 210);
            this.summaryInfo.TabIndex = 3;
            // 
            // SummarySection
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panelSummary);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Name = "SummarySection";
            this.Size = new Size(705, 246);
            this.panelSummary.ResumeLayout(false);
            this.panelSummary.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        void panelSummary_CollapseChanged(object sender, EventArgs e)
        {
            if (this.panelSummary.Collapsed)
                this.Height = this.panelSummary.CollapsedHeight;
            else
                this.Height = this.panelSummary.OriginalHeight;
        }

        internal void SetSummaryInfo(Image image, TalreRix.GuiTool.Engine.DashboardHeader header)
        {
            this.summaryInfo.SetSummaryInfo(image, header);

            AdjustSize();
        }

        internal void SetSummaryInfo(Image imageStatus, string htmlText)
        {
            this.summaryInfo.SetSummaryInfo(imageStatus, htmlText);

            AdjustSize();
        }

        /// <summary>
        /// Unlike the setters, this does not call AdjustSize, so the height stays as last set.
        /// </summary>
        internal void ClearSummary()
        {
            this.summaryInfo.ClearSummary();
        }

        internal void AdjustSize()
        {
            if (this.panelSummary.Collapsed)
            {
                this.Height = this.panelSummary.CollapsedHeight;
                return;
            }

            this.summaryInfo.AdjustSize();
            // The inner control's bottom edge plus a 10-pixel margin: with Top 30 and Height 210
            // this gives 250.
            this.Height = this.summaryInfo.Top + this.summaryInfo.Height + 10;
        }

    }
}
