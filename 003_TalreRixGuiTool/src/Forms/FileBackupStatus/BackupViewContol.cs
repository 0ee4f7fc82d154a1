/*
 * Shows a list of backed-up items in a read-only grid, with a folder or file icon, the path, a
 * file count and a size for each row, and totals in a bottom panel. UpdateView either clears the
 * grid or passes the root items to FillGrid, which rebuilds every row and then positions the total
 * labels. AdjustColumns runs on load and whenever the vertical scrollbar appears or disappears, so
 * the path column fills the remaining width. When a path is too long for its column, it is
 * shortened in the cell and the full path is kept in the cell's AuxValue, which the mouse-move
 * handler shows as a tooltip.
 */
using System;
using System.Windows.Forms;

using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DALSerializable;
using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.Forms.FileBackupStatus
{
	public class BackupViewContol : UserControl
	{
		private const string S_TYPE_COL = "Type";
		private const string S_PATH_COL = "Path";
		private const string S_FILES_COL = "Count";
		private const string S_SIZE_COL = "Size";

		/// <summary>
		/// Column index of the path column, which is the second column added in
		/// InitializeComponent; the tooltip handler compares event column indexes against it.
		/// </summary>
		private const int I_PATH_COL = 1;

		private System.ComponentModel.IContainer components;
		internal iGrid gridView;
		private ImageList imageList;
		private iGCellStyleDesign iGCellStyleDesign1;
		private Panel panelBottom;
		private Label labelTotalFiles;
		private Label labelTotalSize;
		private iGColHdrStyleDesign iGColHdrStyleDesign1;
		private ToolTip toolTip;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            EvteRio.Windows.iGridLib.iGColPattern typeColPattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern pathColPattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern filesColPattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern sizeColPattern = new EvteRio.Windows.iGridLib.iGColPattern();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupViewContol));
            this.iGCellStyleDesign1 = new EvteRio.Windows.iGridLib.iGCellStyleDesign();
            this.gridView = new EvteRio.Windows.iGridLib.iGrid();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelTotalFiles = new System.Windows.Forms.Label();
            this.labelTotalSize = new System.Windows.Forms.Label();
            this.iGColHdrStyleDesign1 = new EvteRio.Windows.iGridLib.iGColHdrStyleDesign();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // iGCellStyleDesign1
            // 
            this.iGCellStyleDesign1.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.TopRight;
            // 
            // gridView
            // 
            this.gridView.BeginUpdate();
            this.gridView.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Sunken;
            typeColPattern.AllowMoving = false;
            typeColPattern.AllowSizing = false;
            typeColPattern.Key = S_TYPE_COL;
            typeColPattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            typeColPattern.Width = 18;
            pathColPattern.AllowMoving = false;
            pathColPattern.AllowSizing = false;
            pathColPattern.Key = S_PATH_COL;
            pathColPattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            pathColPattern.Text = S_PATH_COL;
            pathColPattern.Width = 261;
            filesColPattern.AllowMoving = false;
            filesColPattern.AllowSizing = false;
            filesColPattern.CellStyle = this.iGCellStyleDesign1;
            filesColPattern.ColHdrStyle = this.iGColHdrStyleDesign1;
            filesColPattern.Key = S_FILES_COL;
            filesColPattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            filesColPattern.Text = "Files";
            filesColPattern.Width = 100;
            sizeColPattern.AllowMoving = false;
            sizeColPattern.AllowSizing = false;
            sizeColPattern.CellStyle = this.iGCellStyleDesign1;
            sizeColPattern.ColHdrStyle = this.iGColHdrStyleDesign1;
            sizeColPattern.Key = S_SIZE_COL;
            sizeColPattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            sizeColPattern.Text = S_SIZE_COL;
            sizeColPattern.Width = 90;
            this.gridView.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
            typeColPattern,
            pathColPattern,
            filesColPattern,
            sizeColPattern});
            this.gridView.DefaultRow.Height = 18;
            this.gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView.FocusRect = false;
            this.gridView.GridLines.Mode = EvteRio.Windows.iGridLib.iGGridLinesMode.None;
            this.gridView.GridLines.VerticalLastCol = new EvteRio.Windows.iGridLib.iGPenStyle(System.Drawing.SystemColors.ControlDark, 0, System.Drawing.Drawing2D.DashStyle.Solid);
            this.gridView.Header.Appearance = EvteRio.Windows.iGridLib.iGControlPaintAppearance.StyleFlat;
            this.gridView.Header.Height = 17;
            this.gridView.Header.HotTracking = false;
            this.gridView.Header.UseXPStyles = false;
            this.gridView.HScrollBar.Visibility = EvteRio.Windows.iGridLib.iGScrollBarVisibility.Hide;
            this.gridView.ImageList = this.imageList;
            this.gridView.Location = new System.Drawing.Point(0, 0);
            this.gridView.Name = "gridView";
            this.gridView.ReadOnly = true;
            this.gridView.SelectionMode = EvteRio.Windows.iGridLib.iGSelectionMode.None;
            this.gridView.Size = new System.Drawing.Size(472, 193);
            this.gridView.TabIndex = 5;
            this.gridView.EndUpdate();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "folder.png");
            this.imageList.Images.SetKeyName(1, "file.png");
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelTotalFiles);
            this.panelBottom.Controls.Add(this.labelTotalSize);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 193);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(472, 25);
            this.panelBottom.TabIndex = 6;
            // 
            // labelTotalFiles
            // 
            this.labelTotalFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotalFiles.AutoSize = true;
            this.labelTotalFiles.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalFiles.Location = new System.Drawing.Point(320, 6);
            this.labelTotalFiles.Name = "labelTotalFiles";
            this.labelTotalFiles.Size = new System.Drawing.Size(81, 13);
            this.labelTotalFiles.TabIndex = 1;
            this.labelTotalFiles.Text = "Total:   0 files";
            // 
            // labelTotalSize
            // 
            this.labelTotalSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotalSize.AutoSize = true;
            this.labelTotalSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalSize.Location = new System.Drawing.Point(428, 6);
            this.labelTotalSize.Name = "labelTotalSize";
            this.labelTotalSize.Size = new System.Drawing.Size(41, 13);
            this.labelTotalSize.TabIndex = 0;
            this.labelTotalSize.Text = "0,00 B";
            // 
            // iGColHdrStyleDesign1
            // 
            this.iGColHdrStyleDesign1.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.TopRight;
            // 
            // BackupViewContol
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.gridView);
            this.Controls.Add(this.panelBottom);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "BackupViewContol";
            this.Size = new System.Drawing.Size(472, 218);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
		}

		public BackupViewContol()
		{
			InitializeComponent();
            Load += (s, e) => AdjustColumns();
            gridView.VScrollBarVisibleChanged += (s, e) => AdjustColumns();
            gridView.CellMouseMove += new iGCellMouseMoveEventHandler(gridView_CellMouseMove);
		}

        /// <summary>
        /// Row and column of the tooltip now showing, or -1 when none is shown; HideTooltip resets
        /// all three fields together.
        /// </summary>
        int _ToolTipRowIndex = -1;
        int _TooltipColIndex = -1;
        bool _TooltipVisisble;
        /// <summary>
        /// Hides the tooltip when the pointer leaves the path column or moves to another cell.
        /// Within the same cell it returns early, so the tooltip is not shown again on every move.
        /// Only cells whose AuxValue FillGrid filled, meaning shortened paths, get a tooltip, shown
        /// for 3000 ms.
        /// </summary>
        void gridView_CellMouseMove(object sender, iGCellMouseMoveEventArgs e)
        {
            if (e.ColIndex != I_PATH_COL || _ToolTipRowIndex != e.RowIndex || _TooltipColIndex != e.ColIndex)
            {
                HideTooltip();
            }
            if (e.ColIndex != I_PATH_COL || _TooltipVisisble)
                return;
            iGrid grid = (iGrid)sender;
            string tooltip = grid.Cells[e.RowIndex, I_PATH_COL].AuxValue != null ? grid.Cells[e.RowIndex, I_PATH_COL].AuxValue.ToString() : string.Empty;
            if (string.IsNullOrEmpty(tooltip))
                return;
            toolTip.Show(tooltip, grid, e.MousePos, 3000);
            _TooltipVisisble = true;
            _ToolTipRowIndex = e.RowIndex;
            _TooltipColIndex = e.ColIndex;
        }
		/// <summary>
		/// The info object must not be null. If data is not fully loaded, there is no task, or the
		/// task has an empty template, the grid is emptied and the totals read zero.
		/// </summary>
		internal void UpdateView(FileBackupStatusInfo info)
		{
            if (info.AllDataLoaded == false || info.Task == null || string.IsNullOrEmpty(info.Task.Template))
            {
                gridView.Rows.Clear();
                AdjustTotalText(0, 0);
                return;
            }

            FillGrid(info.RootItems);
		}

        /// <summary>
        /// Saves the vertical scroll position and restores it, clamped to the new Maximum, so a
        /// refresh keeps the view in place: a saved 120 with a new maximum of 80 becomes 80. Totals
        /// add TotalFiles and TotalSize for every item, including non-directories, even though only
        /// directories show a file count.
        /// </summary>
        private void FillGrid(FSItemInfo[] items)
        {
            int count = 0;
            long size = 0;
            int vscroll = gridView.VScrollBar.Value;
            gridView.BeginUpdate();
            gridView.Rows.Clear();
            foreach (FSItemInfo item in items)
            {
                iGRow row = gridView.Rows.Add();
                row.Cells[S_TYPE_COL].ImageIndex = GetImageIndex(item);
                // Shortens the path to the current column width, so AdjustColumns must already
                // have sized the column for the text to fit.
                string s = TextWorker.GetPathWithDots(gridView.Font, item.Path, gridView.Cols[S_PATH_COL].Width);
                row.Cells[S_PATH_COL].Value = s;
                if (s != item.Path)
                {
                    row.Cells[S_PATH_COL].AuxValue = item.Path;
                }
                row.Cells[S_FILES_COL].Value = (item.Type == FileSystemObjectType.Directory) ? string.Format("{0} file{1}", item.TotalFiles, item.TotalFiles == 1 ? "" : "s") : string.Empty;
                row.Cells[S_SIZE_COL].Value = DataFormater.GetFormatSize(item.TotalSize);
                row.Tag = item;
                count += item.TotalFiles;
                size += item.TotalSize;
            }
            gridView.VScrollBar.Value = Math.Min(gridView.VScrollBar.Maximum, vscroll);
            gridView.EndUpdate();
            AdjustTotalText(count, size);
        }

        /// <summary>
        /// Right-aligns the size label to the grid's visible right edge, and ends the files label
        /// where the size column starts. For example, a grid 472 wide with a 17-wide scrollbar and
        /// a 41-wide size label puts the size label at 414; a files label 81 wide goes at
        /// 472-90-17-81 = 284.
        /// </summary>
        private void AdjustTotalText(int count, long size)
        {
            labelTotalSize.Text = DataFormater.GetFormatSize(size);
            int left = gridView.Left + gridView.Width;
            if (gridView.VScrollBar.Visible)
            {
                left -= gridView.VScrollBar.Width;
            }
            left -= labelTotalSize.Width;
            labelTotalSize.Left = left;
            labelTotalFiles.Text = string.Format("Total:   {0} file{1}", count, count == 1 ? "" : "s");
            left = gridView.Left + gridView.Width - gridView.Cols[S_SIZE_COL].Width;
            if (gridView.VScrollBar.Visible)
            {
                left -= gridView.VScrollBar.Width;
            }
            left -= labelTotalFiles.Width;
            labelTotalFiles.Left = left;
        }

        private int GetImageIndex(FSItemInfo item)
        {
            switch (item.Type)
            {
                case FileSystemObjectType.Directory:
                    return 0;
                default:
                    return 1;
            }
        }

		/// <summary>
		/// Gives the path column whatever width the fixed columns and the scrollbar leave:
		/// 472-18-100-90 = 264 without a scrollbar.
		/// </summary>
		private void AdjustColumns()
		{
			int width = gridView.Width;
			width -= gridView.Cols[S_TYPE_COL].Width;
			width -= gridView.Cols[S_FILES_COL].Width;
            width -= gridView.Cols[S_SIZE_COL].Width;
            if (gridView.VScrollBar.Visible)
            {
                width -= gridView.VScrollBar.Width;
            }
            gridView.Cols[S_PATH_COL].Width = width;
		}

        public void HideTooltip()
        {
            toolTip.Hide(gridView);
            _TooltipVisisble = false;
            _ToolTipRowIndex = -1;
            _TooltipColIndex = -1;
        }

	}

}
