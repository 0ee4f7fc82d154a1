namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    partial class ErrorSetSection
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorSetSection));
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern1 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern2 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern3 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern4 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern5 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGColPattern6 = new EvteRio.Windows.iGridLib.iGColPattern();
            this.historyGridCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.historyGridCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol1CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol1ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol3CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol3ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol4CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol4ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol4CellStyle1 = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol4ColHdrStyle1 = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.gridErrorsCol5CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.gridErrorsCol5ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.CollapsedPanel = new TalreRix.GuiTool.UserControls.General.PanelEx2();
            this.panelContent = new System.Windows.Forms.Panel();
            this.gridErrors = new EvteRio.Windows.iGridLib.iGrid();
            this.dateRangeControl = new DateRangeControl();
            this.CollapsedPanel.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // historyGridCol0CellStyle
            // 
            this.historyGridCol0CellStyle.ImageList = this.imageList;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "warning.png");
            this.imageList.Images.SetKeyName(1, "error.png");
            // 
            // CollapsedPanel
            // 
            this.CollapsedPanel.Collapsed = false;
            this.CollapsedPanel.CollapsedHeight = 25;
            this.CollapsedPanel.Controls.Add(this.panelContent);
            this.CollapsedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CollapsedPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CollapsedPanel.Location = new System.Drawing.Point(0, 0);
            this.CollapsedPanel.Name = "CollapsedPanel";
            this.CollapsedPanel.Size = new System.Drawing.Size(780, 299);
            this.CollapsedPanel.SubTitle = "";
            this.CollapsedPanel.TabIndex = 3;
            this.CollapsedPanel.Title = "Last Errors:";
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.gridErrors);
            this.panelContent.Controls.Add(this.dateRangeControl);
            this.panelContent.Location = new System.Drawing.Point(10, 30);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(762, 257);
            this.panelContent.TabIndex = 2;
            // 
            // gridErrors
            // 
            this.gridErrors.BeginUpdate();
            this.gridErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridErrors.AutoResizeCols = true;
            this.gridErrors.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Simple;
            iGColPattern1.AllowMoving = false;
            iGColPattern1.AllowSizing = false;
            iGColPattern1.CellStyle = this.historyGridCol0CellStyle;
            iGColPattern1.ColHdrStyle = this.historyGridCol0ColHdrStyle;
            iGColPattern1.Key = "Status";
            iGColPattern1.Width = 18;
            iGColPattern2.AllowMoving = false;
            iGColPattern2.CellStyle = this.historyGridCol1CellStyle;
            iGColPattern2.ColHdrStyle = this.historyGridCol1ColHdrStyle;
            iGColPattern2.Key = "Description";
            iGColPattern2.Text = "Description";
            iGColPattern2.Width = 265;
            iGColPattern3.AllowMoving = false;
            iGColPattern3.CellStyle = this.historyGridCol3CellStyle;
            iGColPattern3.ColHdrStyle = this.historyGridCol3ColHdrStyle;
            iGColPattern3.Key = "Databases";
            iGColPattern3.Text = "Databases";
            iGColPattern3.Width = 132;
            iGColPattern4.AllowMoving = false;
            iGColPattern4.CellStyle = this.historyGridCol4CellStyle;
            iGColPattern4.ColHdrStyle = this.historyGridCol4ColHdrStyle;
            iGColPattern4.Key = "Count";
            iGColPattern4.Text = "Count";
            iGColPattern4.Width = 132;
            iGColPattern5.CellStyle = this.historyGridCol4CellStyle1;
            iGColPattern5.ColHdrStyle = this.historyGridCol4ColHdrStyle1;
            iGColPattern5.Key = "Date";
            iGColPattern5.MaxWidth = 150;
            iGColPattern5.Text = "Last Date";
            iGColPattern5.Width = 150;
            iGColPattern6.AllowSizing = false;
            iGColPattern6.CellStyle = this.gridErrorsCol5CellStyle;
            iGColPattern6.ColHdrStyle = this.gridErrorsCol5ColHdrStyle;
            iGColPattern6.Key = "Dismiss";
            iGColPattern6.Text = "Dismiss";
            this.gridErrors.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
            iGColPattern1,
            iGColPattern2,
            iGColPattern3,
            iGColPattern4,
            iGColPattern5,
            iGColPattern6});
            this.gridErrors.DefaultRow.Height = 18;
            this.gridErrors.Header.Appearance = EvteRio.Windows.iGridLib.iGControlPaintAppearance.StyleFlat;
            this.gridErrors.Header.Height = 17;
            this.gridErrors.Header.HotTracking = false;
            this.gridErrors.Header.UseXPStyles = false;
            this.gridErrors.Location = new System.Drawing.Point(0, 26);
            this.gridErrors.Name = "gridErrors";
            this.gridErrors.Size = new System.Drawing.Size(761, 229);
            this.gridErrors.TabIndex = 2;
            this.gridErrors.EndUpdate();
            // 
            // dateRangeControl
            // 
            this.dateRangeControl.BackColor = System.Drawing.SystemColors.Control;
            this.dateRangeControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.dateRangeControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dateRangeControl.Location = new System.Drawing.Point(0, 0);
            this.dateRangeControl.Name = "dateRangeControl";
            this.dateRangeControl.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.dateRangeControl.Size = new System.Drawing.Size(760, 26);
            this.dateRangeControl.TabIndex = 3;
            // 
            // ErrorSetSection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.CollapsedPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ErrorSetSection";
            this.Size = new System.Drawing.Size(780, 299);
            this.CollapsedPanel.ResumeLayout(false);
            this.CollapsedPanel.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal TalreRix.GuiTool.UserControls.General.PanelEx2 CollapsedPanel;
        private System.Windows.Forms.Panel panelContent;
        internal EvteRio.Windows.iGridLib.iGrid gridErrors;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol0CellStyle;
        private System.Windows.Forms.ImageList imageList;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol0ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol1CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol1ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol3CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol3ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol4CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol4ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol4CellStyle1;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol4ColHdrStyle1;
        private EvteRio.Windows.iGridLib.iGCellStyle gridErrorsCol5CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle gridErrorsCol5ColHdrStyle;
        private DateRangeControl dateRangeControl;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
