/*
 * A WinForms control that lists backup revisions in an iGrid, with a toolbar and a right-click
 * menu acting on the selected row. ViewHistory rebuilds the rows from a LocalRevisionInfo array,
 * keeping the scroll position and re-selecting the previous revision by Guid. It then sizes the
 * control to ten rows and refreshes the action states. Each row's Tag holds its revision, which
 * SelectedRevision, the action handlers and UpdateToolBarState all read. Date range changes raise
 * ParamsChanged; Download and Skip Upload are handed to the host through events. The constructor
 * must run InitializeComponent before InitToolStrip and LinkHandlers, because both use the
 * designer-created controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using TalreRix.GuiTool.Properties;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

using TalreRix.GuiTool.Utils;
using System.Drawing;
using TalreRix.GuiTool.UiStyle;
using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    public class BackupHistorySection : UserControl
    {        
        #region Backup history columns
        /// <summary>
        /// Keys used to look up grid columns and cells by name in the constructor and AddRow, so
        /// renaming one changes every lookup. Several of them also serve as the column header text.
        /// </summary>
        public const string S_KEY_STATUS_COL = "Status";
        public const string S_KEY_TYPE_COL = "Type";
        public const string S_KEY_DATABASE_COL = "Database";
        public const string S_KEY_DATE_COL = "Date";
        public const string S_KEY_DURATION_COL = "Duration";
        public const string S_KEY_SIZE_COL = "Size";
        public const string S_KEY_ONDISK_COL = "OnDisk";
        public const string S_KEY_RATIO_COL = "Ratio";
        public const string S_KEY_UPLOAD_COL = "Upload";

 

        #endregion

        /// <summary>
        /// Built once in the constructor from the header height and used to paint every column
        /// header background. It is not rebuilt if the header height changes later.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush _HeaderGradient;
        /// <summary>
        /// Raised when the date range control changes, so a listener can read GetDateRange and
        /// reload the history.
        /// </summary>
        public event EventHandler ParamsChanged;

        internal TalreRix.GuiTool.UserControls.General.PanelEx2 panelHistory;
        private System.Windows.Forms.Panel panelContent;
        internal EvteRio.Windows.iGridLib.iGrid gridRevisions;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol0CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol0ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol1CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol1ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol3CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol3ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol4CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol4ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol6CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol6ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol7CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol7ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol8CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol8ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle historyGridCol9CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle historyGridCol9ColHdrStyle;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelToolbar;
        private System.Windows.Forms.ToolStrip toolBar;
        internal System.Windows.Forms.ToolStripButton buttonRestore;
        internal System.Windows.Forms.ToolStripButton buttonOpenFolder;
        internal System.Windows.Forms.ToolStripButton buttonDownload;
        internal System.Windows.Forms.ToolStripButton buttonConvert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton buttonDetails;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private DateRangeControl dateRangeControl;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItemRestore;
        private System.Windows.Forms.ToolStripMenuItem menuItemOpenFolder;
        private System.Windows.Forms.ToolStripMenuItem menuItemDownload;
        private System.Windows.Forms.ToolStripMenuItem menuItemConvert;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menuItemDetails;
        private System.Windows.Forms.ImageList imagesToolbar;
        internal System.Windows.Forms.ToolStripMenuItem menuItemSkip;
        private System.Windows.Forms.Panel panelGrid;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Null when there is no current row, or when the row's Tag is not a LocalRevisionInfo.
        /// </summary>
        public LocalRevisionInfo SelectedRevision
        {
            get { return gridRevisions.CurRow == null ? null : (gridRevisions.CurRow.Tag as LocalRevisionInfo); }
        }
 

        #region private members


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region component designer generated code


        /// <summary>
        /// The Date, Size, OnDisk and Ratio columns sort by AuxValue, so sorting compares the raw
        /// values that AddRow stores there rather than the formatted text. The Status column takes
        /// its images from imageList, whose keys are green, orange and red bullets at indices 0 to
        /// 2.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupHistorySection));
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern1 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern2 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern3 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern4 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern5 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern6 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern7 = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern iGridColumnPattern8 = new EvteRio.Windows.iGridLib.iGColPattern();
            this.historyGridCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol1CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol1ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol3CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol3ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol4CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol4ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol6CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol6ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol7CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol7ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol8CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol8ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.historyGridCol9CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.historyGridCol9ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpenFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemConvert = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSkip = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.imagesToolbar = new System.Windows.Forms.ImageList(this.components);
            this.panelHistory = new TalreRix.GuiTool.UserControls.General.PanelEx2();
            this.panelContent = new System.Windows.Forms.Panel();
            this.gridRevisions = new EvteRio.Windows.iGridLib.iGrid();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.buttonRestore = new System.Windows.Forms.ToolStripButton();
            this.buttonOpenFolder = new System.Windows.Forms.ToolStripButton();
            this.buttonDownload = new System.Windows.Forms.ToolStripButton();
            this.buttonConvert = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.dateRangeControl = new TalreRix.GuiTool.UserControls.MA.Dashboard.DateRangeControl();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.contextMenu.SuspendLayout();
            this.panelHistory.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // historyGridCol6CellStyle
            // 
            this.historyGridCol6CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleRight;
            // 
            // historyGridCol7CellStyle
            // 
            this.historyGridCol7CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleRight;
            // 
            // historyGridCol8CellStyle
            // 
            this.historyGridCol8CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleRight;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "bullet_green_4618.png");
            this.imageList.Images.SetKeyName(1, "bullet_orange_3862.png");
            this.imageList.Images.SetKeyName(2, "bullet_red_7445.png");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRestore,
            this.menuItemOpenFolder,
            this.menuItemDownload,
            this.menuItemConvert,
            this.menuItemSkip,
            this.toolStripSeparator3,
            this.menuItemDetails});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(147, 142);
            // 
            // menuItemRestore
            // 
            this.menuItemRestore.Name = "menuItemRestore";
            this.menuItemRestore.Size = new System.Drawing.Size(146, 22);
            this.menuItemRestore.Text = "Restore...";
            // 
            // menuItemOpenFolder
            // 
            this.menuItemOpenFolder.Name = "menuItemOpenFolder";
            this.menuItemOpenFolder.Size = new System.Drawing.Size(146, 22);
            this.menuItemOpenFolder.Text = "Open Folder";
            // 
            // menuItemDownload
            // 
            this.menuItemDownload.Name = "menuItemDownload";
            this.menuItemDownload.Size = new System.Drawing.Size(146, 22);
            this.menuItemDownload.Text = "Download...";
            // 
            // menuItemConvert
            // 
            this.menuItemConvert.Name = "menuItemConvert";
            this.menuItemConvert.Size = new System.Drawing.Size(146, 22);
            this.menuItemConvert.Text = "Convert...";
            // 
            // menuItemSkip
            // 
            this.menuItemSkip.Name = "menuItemSkip";
            this.menuItemSkip.Size = new System.Drawing.Size(146, 22);
            this.menuItemSkip.Text = "Skip Upload...";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(143, 6);
            // 
            // menuItemDetails
            // 
            this.menuItemDetails.Name = "menuItemDetails";
            this.menuItemDetails.Size = new System.Drawing.Size(146, 22);
            this.menuItemDetails.Text = "Details...";
            // 
            // imagesToolbar
            // 
            this.imagesToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesToolbar.ImageStream")));
            this.imagesToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imagesToolbar.Images.SetKeyName(0, "data_into.png");
            this.imagesToolbar.Images.SetKeyName(1, "data_gear.png");
            this.imagesToolbar.Images.SetKeyName(2, "download.png");
            this.imagesToolbar.Images.SetKeyName(3, "folder_view.png");
            this.imagesToolbar.Images.SetKeyName(4, "data_information.png");
            // 
            // panelHistory
            // 
            this.panelHistory.Collapsed = false;
            this.panelHistory.CollapsedHeight = 25;
            this.panelHistory.Controls.Add(this.panelContent);
            this.panelHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHistory.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.panelHistory.Location = new System.Drawing.Point(0, 0);
            this.panelHistory.Name = "panelHistory";
            this.panelHistory.Size = new System.Drawing.Size(780, 299);
            this.panelHistory.SubTitle = "";
            this.panelHistory.TabIndex = 3;
            this.panelHistory.Title = "Recent Backup History:";
            // 
            // panelContent
            // 
            this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelContent.Controls.Add(this.panelGrid);
            this.panelContent.Controls.Add(this.panelToolbar);
            this.panelContent.Location = new System.Drawing.Point(10, 30);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(762, 259);
            this.panelContent.TabIndex = 2;
            // 
            // gridRevisions
            // 
            this.gridRevisions.BeginUpdate();
            this.gridRevisions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRevisions.AutoResizeCols = true;
            this.gridRevisions.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Flat;
            iGridColumnPattern1.CellStyle = this.historyGridCol0CellStyle;
            iGridColumnPattern1.ColHdrStyle = this.historyGridCol0ColHdrStyle;
            iGridColumnPattern1.Key = S_KEY_STATUS_COL;
            iGridColumnPattern1.Text = S_KEY_STATUS_COL;
            iGridColumnPattern1.Width = 72;
            iGridColumnPattern2.CellStyle = this.historyGridCol1CellStyle;
            iGridColumnPattern2.ColHdrStyle = this.historyGridCol1ColHdrStyle;
            iGridColumnPattern2.Key = S_KEY_TYPE_COL;
            iGridColumnPattern2.Text = "Backup Type";
            iGridColumnPattern2.Width = 63;
            iGridColumnPattern3.CellStyle = this.historyGridCol3CellStyle;
            iGridColumnPattern3.ColHdrStyle = this.historyGridCol3ColHdrStyle;
            iGridColumnPattern3.Key = S_KEY_DATABASE_COL;
            iGridColumnPattern3.Text = S_KEY_DATABASE_COL;
            iGridColumnPattern3.Width = 104;
            iGridColumnPattern4.CellStyle = this.historyGridCol4CellStyle;
            iGridColumnPattern4.ColHdrStyle = this.historyGridCol4ColHdrStyle;
            iGridColumnPattern4.Key = S_KEY_DATE_COL;
            iGridColumnPattern4.SortType = EvteRio.Windows.iGridLib.iGSortType.ByAuxValue;
            iGridColumnPattern4.Text = S_KEY_DATE_COL;
            iGridColumnPattern4.Width = 154;
            iGridColumnPattern5.CellStyle = this.historyGridCol6CellStyle;
            iGridColumnPattern5.ColHdrStyle = this.historyGridCol6ColHdrStyle;
            iGridColumnPattern5.Key = S_KEY_SIZE_COL;
            iGridColumnPattern5.SortType = EvteRio.Windows.iGridLib.iGSortType.ByAuxValue;
            iGridColumnPattern5.Text = S_KEY_SIZE_COL;
            iGridColumnPattern5.Width = 99;
            iGridColumnPattern6.CellStyle = this.historyGridCol7CellStyle;
            iGridColumnPattern6.ColHdrStyle = this.historyGridCol7ColHdrStyle;
            iGridColumnPattern6.Key = S_KEY_ONDISK_COL;
            iGridColumnPattern6.SortType = EvteRio.Windows.iGridLib.iGSortType.ByAuxValue;
            iGridColumnPattern6.Text = "On Disk";
            iGridColumnPattern6.Width = 97;
            iGridColumnPattern7.CellStyle = this.historyGridCol8CellStyle;
            iGridColumnPattern7.ColHdrStyle = this.historyGridCol8ColHdrStyle;
            iGridColumnPattern7.Key = S_KEY_RATIO_COL;
            iGridColumnPattern7.SortType = EvteRio.Windows.iGridLib.iGSortType.ByAuxValue;
            iGridColumnPattern7.Text = S_KEY_RATIO_COL;
            iGridColumnPattern7.Width = 77;
            iGridColumnPattern8.CellStyle = this.historyGridCol9CellStyle;
            iGridColumnPattern8.ColHdrStyle = this.historyGridCol9ColHdrStyle;
            iGridColumnPattern8.Key = S_KEY_UPLOAD_COL;
            iGridColumnPattern8.Text = S_KEY_UPLOAD_COL;
            iGridColumnPattern8.Width = 95;
            this.gridRevisions.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
            iGridColumnPattern1,
            iGridColumnPattern2,
            iGridColumnPattern3,
            iGridColumnPattern4,
            iGridColumnPattern5,
            iGridColumnPattern6,
            iGridColumnPattern7,
            iGridColumnPattern8});
            this.gridRevisions.DefaultRow.Height = 18;
            this.gridRevisions.Header.Appearance = EvteRio.Windows.iGridLib.iGControlPaintAppearance.Flat;
            this.gridRevisions.Header.Height = 17;
            this.gridRevisions.Header.HotTracking = false;
            this.gridRevisions.Header.UseXPStyles = false;
            this.gridRevisions.ImageList = this.imageList;
            this.gridRevisions.Location = new System.Drawing.Point(0, 0);
            this.gridRevisions.Name = "historyGrid";
            this.gridRevisions.Size = new System.Drawing.Size(761, 229);
            this.gridRevisions.TabIndex = 3;
            this.gridRevisions.EndUpdate();
            // 
            // panelToolbar
            // 
            this.panelToolbar.AutoSize = true;
            this.panelToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelToolbar.Controls.Add(this.toolBar);
            this.panelToolbar.Controls.Add(this.dateRangeControl);
            this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(760, 28);
            this.panelToolbar.TabIndex = 4;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonRestore,
            this.buttonOpenFolder,
            this.buttonDownload,
            this.buttonConvert,
            this.toolStripSeparator1,
            this.buttonDetails,
            this.toolStripSeparator2});
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolBar.Size = new System.Drawing.Size(760, 28);
            this.toolBar.TabIndex = 2;
            this.toolBar.Text = "toolStrip1";
            // 
            // buttonRestore
            // 
            this.buttonRestore.Image = ((System.Drawing.Image)(resources.GetObject("buttonRestore.Image")));
            this.buttonRestore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.Size = new System.Drawing.Size(75, 25);
            this.buttonRestore.Text = "Restore...";
            // 
            // buttonOpenFolder
            // 
            this.buttonOpenFolder.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpenFolder.Image")));
            this.buttonOpenFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonOpenFolder.Name = "buttonOpenFolder";
            this.buttonOpenFolder.Size = new System.Drawing.Size(101, 25);
            this.buttonOpenFolder.Text = "Open Folder...";
            // 
            // buttonDownload
            // 
            this.buttonDownload.Image = ((System.Drawing.Image)(resources.GetObject("buttonDownload.Image")));
            this.buttonDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(90, 25);
            this.buttonDownload.Text = "Download...";
            // 
            // buttonConvert
            // 
            this.buttonConvert.Image = ((System.Drawing.Image)(resources.GetObject("buttonConvert.Image")));
            this.buttonConvert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonConvert.Name = "buttonConvert";
            this.buttonConvert.Size = new System.Drawing.Size(78, 25);
            this.buttonConvert.Text = "Convert...";
            this.buttonConvert.ToolTipText = "Convert to native SQL Server backup";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // buttonDetails
            // 
            this.buttonDetails.Image = ((System.Drawing.Image)(resources.GetObject("buttonDetails.Image")));
            this.buttonDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.Size = new System.Drawing.Size(71, 25);
            this.buttonDetails.Text = "Details...";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            // 
            // dateRangeControl
            // 
            this.dateRangeControl.BackColor = System.Drawing.SystemColors.Control;
            this.dateRangeControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dateRangeControl.Location = new System.Drawing.Point(348, 0);
            this.dateRangeControl.Name = "dateRangeControl";
            this.dateRangeControl.Size = new System.Drawing.Size(159, 25);
            this.dateRangeControl.TabIndex = 1;
            //
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.gridRevisions);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 28);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(760, 229);
            this.panelGrid.TabIndex = 5;
            // 
            // HistorySection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelHistory);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "HistorySection";
            this.Size = new System.Drawing.Size(780, 299);
            this.contextMenu.ResumeLayout(false);
            this.panelHistory.ResumeLayout(false);
            this.panelHistory.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion        


        /// <summary>
        /// The order matters: InitToolStrip and LinkHandlers need the designer controls, and the
        /// MinWidth values below need the auto-resize that runs after the column setup.
        /// </summary>
        public BackupHistorySection()
        {
            InitializeComponent();
            InitToolStrip();
            // With HeaderAndCells, auto-width fits each column to both its header text and its
            // widest cell.
            gridRevisions.AutoWidthColMode = EvteRio.Windows.iGridLib.iGAutoWidthColMode.HeaderAndCells;
            gridRevisions.AutoResizeCols = true;
            _HeaderGradient = CustomColor.CreateGradientBrushForGridHeader(gridRevisions.Header.Height);
            // RowMode selects whole rows, so CurRow is what the actions and the context menu work
            // on.
            gridRevisions.RowMode = true;
            // The Database column is hidden, but AddRow still fills it.
            gridRevisions.Cols[S_KEY_DATABASE_COL].Visible = false;

            foreach (EvteRio.Windows.iGridLib.iGCol gcol in gridRevisions.Cols)
            {
                gcol.CellStyle.ReadOnly = EvteRio.Windows.iGridLib.iGBool.False;
                // The Background flag makes iGrid raise CustomDrawColHdrBackground, where the
                // gradient is painted.
                gcol.ColHdrStyle.CustomDrawFlags = EvteRio.Windows.iGridLib.iGCustomDrawFlags.Background;                
            }

            LinkHandlers();
            // Runs the auto-resize now so Width holds fitted values before the MinWidth caps below
            // are computed.
            gridRevisions.DoAutoResizeCols(); // this is to initialze width of columns, for calculations bellow

            // MinWidth is the fitted width capped at 100. For example, a fitted width of 154 gives
            // MinWidth 100, and a fitted width of 80 gives MinWidth 80.
            gridRevisions.Cols[S_KEY_DATABASE_COL].MinWidth = Math.Min(gridRevisions.Cols[S_KEY_DATABASE_COL].Width, 100);
            gridRevisions.Cols[S_KEY_DATE_COL].MinWidth = Math.Min(gridRevisions.Cols[S_KEY_DATE_COL].Width , 100);

            // One scroll step moves by one default row height, which is 18 as set in the designer.
            gridRevisions.VScrollBar.SmallChange = gridRevisions.DefaultRow.Height;
        }

        /// <summary>
        /// Wires grid, menu and toolbar events. Call it only once, because each call adds the
        /// handlers again.
        /// </summary>
        private void LinkHandlers()
        {
            panelHistory.CollapseChanged += new EventHandler(panelHistory_CollapseChanged);
           
            // grid handlers
            gridRevisions.CustomDrawColHdrBackground += historyGrid_CustomDrawColHdrBackground;          
            dateRangeControl.ValueChanged += new EventHandler(dateRangeControl_ValueChanged);

            gridRevisions.CurRowChanged += (s, e) => { UpdateToolBarState(); };

            // On a right-click, the row under the mouse becomes current before the menu opens, so
            // menu actions target the clicked row. The index guard skips clicks whose RowIndex is
            // not below Rows.Count.
            gridRevisions.CellMouseDown += (s, e) =>
                                               {
                                                   iGrid grid = s as iGrid;
                                                   if (e.Button != MouseButtons.Right ||
                                                       e.RowIndex >= grid.Rows.Count)
                                                       return;
                                                   grid.CurRow = grid.Rows[e.RowIndex];
                                               };

            // The menu appears on right mouse up, and only when the current row carries a Tag.
            gridRevisions.CellMouseUp += ((s,e) =>
                                              {
                                                  iGrid grid = s as iGrid;
                                                  if (e.Button == MouseButtons.Right &&
                                                      grid.CurRow != null &&
                                                      grid.CurRow.Tag != null)
                                                  {
                                                      contextMenu.Show(grid.PointToScreen(e.MousePos));
                                                  }
                                              });

            // These menu items forward to their toolbar buttons, so each action has one
            // implementation. UpdateToolBarState sets the enabled state of each button and its
            // menu item in pairs.
            menuItemRestore.Click += (s,e)=> { buttonRestore.PerformClick();};
            menuItemOpenFolder.Click += (s, e) => { buttonOpenFolder.PerformClick(); };
            menuItemDownload.Click += (s, e) => { buttonDownload.PerformClick(); };
            menuItemConvert.Click += (s, e) => { buttonConvert.PerformClick(); };
            menuItemDetails.Click += (s, e) => { buttonDetails.PerformClick(); };


            // The Skip Upload item has no toolbar button, so it raises its event directly.
            buttonOpenFolder.Click += linkOpenFolder_Click;           

            // upload: Skip Upload gives the revision's uploads up, queued ones too
            menuItemSkip.Click += (s, e) => RaiseSkipUpload();
            // download: a revision uploaded somewhere is downloaded
            buttonDownload.Click += (s, e) =>
            {
                var revision = SelectedRevision;
                // Before raising the event, checks that a revision is selected, that a subscriber
                // exists, and that Load_CanDownloadFrom returns at least one entry. This is the
                // same test UpdateToolBarState uses to enable Download.
                if (revision != null && DownloadRequested != null && Wizards.BaseDownloadRestoreWizardData.Load_CanDownloadFrom(revision).Length > 0)
                    DownloadRequested(this, new Args<LocalRevisionInfo>(revision));
            };
        }

        public event EventHandler<Args<LocalRevisionInfo>> DownloadRequested;

        public event EventHandler<Args<LocalRevisionInfo>> SkipUploadRequested;

        /// <summary>
        /// Raises SkipUploadRequested for the current row's revision. Nothing happens when there is
        /// no row, the Tag is not a revision, or there is no subscriber.
        /// </summary>
        private void RaiseSkipUpload()
        {
            LocalRevisionInfo revision = gridRevisions.CurRow == null ? null : gridRevisions.CurRow.Tag as LocalRevisionInfo;
            if (revision != null && SkipUploadRequested != null)
                SkipUploadRequested(this, new Args<LocalRevisionInfo>(revision));
        }

        /// <summary>
        /// Passes the revision's FileName to LinkOpener together with the parent form. It returns
        /// quietly when no usable row is selected.
        /// </summary>
        private void linkOpenFolder_Click(object sender, EventArgs e)
        {
            if (gridRevisions.CurRow == null) return;
            LocalRevisionInfo revision = gridRevisions.CurRow.Tag as LocalRevisionInfo;
            if (revision == null) return;
            LinkOpener.SelectFileInExplorer(this.ParentForm, revision.FileName);
        }


        #region grid events

        /// <summary>
        /// Collapsing shrinks the control to CollapsedHeight, which is 25 in the designer.
        /// Expanding recomputes the ten-row height through AdjustSize.
        /// </summary>
        private void panelHistory_CollapseChanged(object sender, EventArgs e)
        {
            if (panelHistory.Collapsed)
                Height = panelHistory.CollapsedHeight;
            else
                AdjustSize();
        }

        /// <summary>
        /// Forwards the date range change unchanged to ParamsChanged listeners.
        /// </summary>
        private void dateRangeControl_ValueChanged(object sender, EventArgs e)
        {
            if (ParamsChanged != null)
                ParamsChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Paints the column header background with a gradient
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void historyGrid_CustomDrawColHdrBackground(object sender, EvteRio.Windows.iGridLib.iGCustomDrawColHdrEventArgs e)
        {
            // Every header cell is filled with the same shared brush, which was sized to the
            // header height in the constructor.
            e.Graphics.FillRectangle(_HeaderGradient, e.Bounds);            
        }        

        #endregion

        #region Load/Save/Reset

        /// <summary>
        /// Load backup history
        /// </summary>
        /// <param name="revisions"></param>
        public void ViewHistory(LocalRevisionInfo[] revisions)
        {
            // A null array leaves the current rows untouched, while an empty array clears the
            // grid.
            if(revisions == null)
                return;
            // The scroll position and selection are captured before Rows.Clear, which would lose
            // both.
            int scroll = gridRevisions.VScrollBar.Value;
            Guid curr_guid;
            int curr_col;
            if(gridRevisions.CurCell == null)
            {
                curr_guid = Guid.Empty;
                curr_col = -1;
            }else
            {
                // When CurCell is set, CurRow is read without a null check.
                LocalRevisionInfo rev = (gridRevisions.CurRow.Tag as LocalRevisionInfo);
                curr_guid = rev != null? rev.Guid : Guid.Empty;
                curr_col = gridRevisions.CurCell.ColIndex;
            }
            
            
            gridRevisions.BeginUpdate();
            gridRevisions.Rows.Clear();           
            
            foreach (LocalRevisionInfo revision in revisions)            
               AddRow(revision);

            // The scroll value is restored before Sort, which reorders the rows using the grid's
            // current sort settings.
            gridRevisions.VScrollBar.Value = scroll;                        
            gridRevisions.Sort();           
            // Re-selects the row whose revision has the previously selected Guid. If that revision
            // is no longer in the array, the loop finds nothing.
            if (curr_guid != Guid.Empty && curr_col > -1)
            {
                foreach (iGRow row in gridRevisions.Rows)
                {
                    LocalRevisionInfo rev = row.Tag as LocalRevisionInfo;
                    if (rev == null) continue;
                    if (rev.Guid != curr_guid) continue;

                    gridRevisions.CurRow = row;
                    break;
                }
            }
            // Falls back to the first row, so a non-empty grid always ends with a current row and
            // the actions reflect it.
            if (gridRevisions.CurRow == null && gridRevisions.Rows.Count > 0)
                gridRevisions.CurRow = gridRevisions.Rows[0];
            // With the vertical scrollbar showing, the last column gets a 1-pixel line and the
            // bottom line is dropped. Without the scrollbar, this is reversed.
            gridRevisions.GridLines.VerticalLastCol.Width = gridRevisions.VScrollBar.Visible ? 1 : 0;
            gridRevisions.GridLines.HorizontalLastRow.Width = gridRevisions.VScrollBar.Visible ? 0 : 1;
            gridRevisions.EndUpdate();

            AdjustSize();
            UpdateToolBarState();
        }

        /// <summary>
        /// CurRow is set to null before the rows are cleared, and UpdateToolBarState then disables
        /// every row action.
        /// </summary>
        public void Clear()
        {
            gridRevisions.CurRow = null;            
            gridRevisions.Rows.Clear();
            UpdateToolBarState();
        }

        /// <summary>
        /// Sizes the content panel for exactly ten rows, whatever the row count. For example, with
        /// grid Top 0, header 17, rows of 18 and a BorderWidth of 1, height is 0+17+180+2 = 199.
        /// panelContent then becomes 198, and the control height becomes 30+198+10 = 238.
        /// </summary>
        private void AdjustSize()
        {
            int height = gridRevisions.Top + gridRevisions.Header.Height;
            height += gridRevisions.DefaultRow.Height * 10;
            height += 2* gridRevisions.BorderWidth;

            panelContent.Height = height-1;            
            if (panelHistory.Collapsed)
                Height = panelHistory.CollapsedHeight;
            else
                Height = panelContent.Top + panelContent.Height + 10;
        }

        /// <summary>
        /// Each cell's Value is display text and AuxValue is the raw value used for sorting.
        /// AuxValue is set even when the text is left blank, so rows that did not succeed still
        /// sort by their stored numbers.
        /// </summary>
        private void AddRow(LocalRevisionInfo revision)
        {            

            iGRow iGRow = gridRevisions.Rows.Add();
            iGRow.Cells[S_KEY_STATUS_COL].Value = GetStatusTextFor(revision);
            iGRow.Cells[S_KEY_STATUS_COL].ImageIndex = GetImageIndexFor(revision);

            iGRow.Cells[S_KEY_TYPE_COL].Value =
                EnumConvertor.BackupTypeToDesc(revision.RevBackupType, revision.RevStorageType);

            iGRow.Cells[S_KEY_DATABASE_COL].Value = revision.Database;
            iGRow.Cells[S_KEY_DATE_COL].Value =
                DataFormater.GetFormatDate(revision.StartCreateTS.Local);            
            iGRow.Cells[S_KEY_DATE_COL].AuxValue = revision.StartCreateTS.Local;
            // Size, On Disk and Ratio text appear only for successful backups. Their AuxValues are
            // still filled.
            iGRow.Cells[S_KEY_SIZE_COL].Value = revision.BackupStatus == BackupStatus.Success ? DataFormater.GetFormatSize(revision.BackupSize) : string.Empty;
            iGRow.Cells[S_KEY_SIZE_COL].AuxValue = revision.BackupSize;

            iGRow.Cells[S_KEY_ONDISK_COL].Value = revision.BackupStatus == BackupStatus.Success ? DataFormater.GetFormatSize(revision.RevisionSize) : string.Empty;
            iGRow.Cells[S_KEY_ONDISK_COL].AuxValue = revision.RevisionSize;

            iGRow.Cells[S_KEY_RATIO_COL].Value = revision.BackupStatus == BackupStatus.Success ? DataFormater.GetFormatRatio(revision.RevisionSize, revision.BackupSize) : string.Empty;
            iGRow.Cells[S_KEY_RATIO_COL].AuxValue = DataFormater.GetRatio(revision.RevisionSize, revision.BackupSize);


            iGRow.Cells[S_KEY_UPLOAD_COL].Value =
                EnumConvertor.UploadStatusToString(revision);

            iGRow.Tag = revision;

            // The whole row turns red when the backup failed, or when any upload location reports
            // Failed. Otherwise the default colours stay.
            Color foreColor = SystemColors.WindowText;
            if (revision.BackupStatus == BackupStatus.Failed)
                foreColor = Color.Red;
            else if (revision.HasRev2Loc)
            {
                foreach (Rev2UploadLocation location in revision.UploadLocations)
                {
                    if (location.UploadStatus == UploadStatus.Failed)
                    {
                        foreColor = Color.Red;
                        break;
                    }
                }
            }
            if (foreColor == SystemColors.WindowText)
                return;

            foreach (iGCell cell in iGRow.Cells)
            {
                cell.ForeColor = foreColor;
            }
        }

        /// <summary>
        /// The numeric order puts Failed lowest and Success highest.
        /// </summary>
        private enum RevSummaryStatus
        {
            Failed = 1,
            InProgress = 2,
            Warning = 3,
            Success = 4
        }

        /// <summary>
        /// Checks run in a fixed order: a failed backup, then a backup in progress, then a
        /// validation warning. After that, any upload that is in progress or failed gives Warning.
        /// For example, a successful backup with one failed upload shows Warning here, while AddRow
        /// still paints that row red.
        /// </summary>
        private RevSummaryStatus GetRevSummaryStatus(LocalRevisionInfo revision)
        {
            if (revision.BackupStatus == BackupStatus.Failed)
                return RevSummaryStatus.Failed;

            if (revision.BackupStatus == BackupStatus.InProgress)
                return RevSummaryStatus.InProgress;

            if (revision.ValidationStatus == ValidationStatus.Warning)
                return RevSummaryStatus.Warning;

            if (revision.HasRev2Loc)
            {
                foreach (Rev2UploadLocation rev2loc in revision.UploadLocations)
                {
                    if (rev2loc.UploadStatus == UploadStatus.InProgress
                        || rev2loc.UploadStatus == UploadStatus.Failed
                        )
                        return RevSummaryStatus.Warning;
                }
            }
            

            return RevSummaryStatus.Success;
        }


        private string GetStatusTextFor(LocalRevisionInfo revision)
        {
            RevSummaryStatus status = GetRevSummaryStatus(revision);
            switch (status)
            {
                case RevSummaryStatus.Failed:
                    return "Failed";
                    
                case RevSummaryStatus.InProgress:
                    return "In progress";
                    
                case RevSummaryStatus.Warning:
                    return "Warning";

                case RevSummaryStatus.Success:
                    return "Success";

                default:
                    // Reached only for a value outside the four named members.
                    throw new NotSupportedException(status.ToString());
            }
        }
        /// <summary>
        /// The indices match the imageList keys: 2 is the red bullet, 1 the orange bullet, and 0
        /// the green bullet. InProgress falls through to the default and shows the green bullet.
        /// </summary>
        private int GetImageIndexFor(LocalRevisionInfo revision)
        {
            RevSummaryStatus status = GetRevSummaryStatus(revision);
            switch (status)
            {
                case RevSummaryStatus.Failed:
                    return 2;

                case RevSummaryStatus.Warning:
                    return 1;

                case RevSummaryStatus.Success:
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Delegates to the date range control. A caller can use the result after ParamsChanged to
        /// reload the history.
        /// </summary>
        public HistoryRange GetDateRange()
        {
            return dateRangeControl.GetHistoryRange();
        }

        /// <summary>
        /// Hosts the date range control inside the toolbar after the existing items. The image
        /// indices follow the key order of imagesToolbar.
        /// </summary>
        private void InitToolStrip()
        {
            dateRangeControl.AutoSize = true;
            toolBar.Items.Add(new ToolStripControlHost(dateRangeControl));
            dateRangeControl.BackColor = SystemColors.Control;

            toolBar.ImageList = imagesToolbar;
            buttonRestore.ImageIndex = 0;
            buttonConvert.ImageIndex = 1;
            buttonDownload.ImageIndex = 2;
            buttonOpenFolder.ImageIndex = 3;
            buttonDetails.ImageIndex = 4;
            // set tool tips
            buttonRestore.ToolTipText = "Restore a database from this backup";
            buttonConvert.ToolTipText = "Convert this backup to a native SQL Server backup";
            buttonDownload.ToolTipText = "Download this backup from the cloud storage";
            buttonOpenFolder.ToolTipText = "Open folder containing this backup";
            buttonDetails.ToolTipText = "Show details for this backup";
        }

        private void UpdateToolBarState()
        {

            // When ParentForm is not a MainForm, localServer stays false, so Convert and Open
            // Folder remain disabled.
            MainForm main = this.ParentForm as MainForm;
            
            // only for local server
            bool localServer = false;
            Engine.InstanceAndDb
                sel;
            if (main != null)
            {
                sel = main.Env.GetSelectedObject();
                localServer = sel.Instance != null && sel.Instance.Agent != null && sel.Instance.Agent.IsLocalServer;
            }


            LocalRevisionInfo revision = gridRevisions.CurRow != null ? (gridRevisions.CurRow.Tag as LocalRevisionInfo) : null;
            // Restore needs a successful backup. Convert needs a successful backup on a local
            // server. Open Folder needs any revision on a local server. Details needs any
            // revision.
            buttonRestore.Enabled = menuItemRestore.Enabled = revision != null && revision.BackupStatus == BackupStatus.Success;
            buttonConvert.Enabled = menuItemConvert.Enabled = revision == null || revision.BackupStatus != BackupStatus.Success? false : localServer;            
            buttonOpenFolder.Enabled  =  menuItemOpenFolder.Enabled = revision == null?false : localServer;
            buttonDetails.Enabled = menuItemDetails.Enabled = revision != null;

            bool hasUploadsToCancel = false;
            bool hasUploadsToSkip = false;
            // Queued uploads count as cancellable, while NotStarted, Pending, Failed and Paused
            // uploads count as skippable. Any other status is ignored. Only successful backups
            // that have upload locations are examined.
            if (revision != null && revision.BackupStatus == BackupStatus.Success && revision.HasRev2Loc)
            {
                foreach(Rev2UploadLocation uploadLocation in revision.UploadLocations)
                {
                    switch (uploadLocation.UploadStatus)
                    {
                        case UploadStatus.Queued:
                            hasUploadsToCancel = true;
                            break;
                        
                        case UploadStatus.NotStarted:
                        case UploadStatus.Pending:
                        case UploadStatus.Failed:
                        case UploadStatus.Paused:
                            hasUploadsToSkip = true;
                            break;
                    }
                }
            }

            // download: a revision uploaded somewhere can be downloaded
            buttonDownload.Enabled = menuItemDownload.Enabled =
                revision != null && Wizards.BaseDownloadRestoreWizardData.Load_CanDownloadFrom(revision).Length > 0;
            // Skip Upload is hidden, not disabled, when nothing can be skipped or cancelled.
            menuItemSkip.Visible = hasUploadsToSkip || hasUploadsToCancel;
        }
        #endregion        
    }
}
