/*
 * A Windows Forms user control that lists recent restore history in a grid, with a toolbar of
 * filters (result type, date range, backup types) and actions on the selected row. Each grid row
 * keeps its RestoredRevision object in Tag, and every selection-based action reads the current
 * row's Tag. Callers push data through ViewHistory, and the control rebuilds the rows while
 * keeping the scroll position and selection. Any filter change raises ParamsChanged, after which
 * the host reads the filter state through GetRequestDetails. The constructor must call
 * InitToolStrip before LinkHandlers, because the result-type combo box is created there and
 * subscribed to in LinkHandlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UiStyle;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;
using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    public class RestoreHistorySection : UserControl
    {
        /// <summary>
        /// Raised when the result type, the date range or any backup-type check changes. It carries
        /// no data, so handlers read the new filter through GetRequestDetails.
        /// </summary>
        public event EventHandler ParamsChanged;

        /// <summary>
        /// These keys are used both when the columns are defined and when AddRow addresses cells,
        /// so a renamed key must match in both places.
        /// </summary>
        public const string S_KEY_STATUS_COL            = "Status";
        public const string S_KEY_TYPE_COL              = "Type";
        public const string S_KEY_DATABASE_COL          = "Database";
        public const string S_KEY_BACKUP_STARTED_COL    = "BackupStarted";
        public const string S_KEY_RESTORE_STARTED_COL   = "RestoreStarted";
        public const string S_KEY_BACKUP_SIZE_COL       = "Size";

        /// <summary>
        /// Built once in the constructor from the header height, then used to fill every column
        /// header background.
        /// </summary>
        private LinearGradientBrush _HeaderGradient;
        /// <summary>
        /// Created in InitToolStrip rather than in InitializeComponent, so it stays null until
        /// InitToolStrip runs.
        /// </summary>
        private ComboBox comboResultType;

        private IContainer components;
        internal PanelEx2 panelHistory;
        private Panel panelContent;
        internal iGrid gridRevisions;
        private iGCellStyle historyGridCol0CellStyle;
        private iGColHdrStyle historyGridCol0ColHdrStyle;
        private iGCellStyle historyGridCol1CellStyle;
        private iGColHdrStyle historyGridCol1ColHdrStyle;
        private iGCellStyle historyGridCol3CellStyle;
        private iGColHdrStyle historyGridCol3ColHdrStyle;
        private iGCellStyle historyGridCol4CellStyle;
        private iGColHdrStyle historyGridCol4ColHdrStyle;
        private iGCellStyle historyGridCol6CellStyle;
        private iGColHdrStyle historyGridCol6ColHdrStyle;
        private ImageList imageList;
        private Panel panelToolbar;
        private ToolStrip toolBar;
        internal ToolStripButton buttonOpenFolder;
        internal ToolStripButton buttonDetails;
        private ToolStripSeparator toolStripSeparator2;
        private DateRangeControl dateRangeControl;
        private ImageList imagesToolbar;
        private Panel panelGrid;
        private iGCellStyle historyGridCol8CellStyle1;
        private iGColHdrStyle historyGridCol8ColHdrStyle1;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuItemDetail;
        private ToolStripDropDownButton menuItemBackupTypes;
        private ToolStripMenuItem menuFilterFull;
        private ToolStripMenuItem menuFilterDifferential;
        private ToolStripMenuItem menuFilterTrLog;
        private ToolStripMenuItem menuItemOpenFolder;
        private ToolStripMenuItem menuItemTryAgain;


        private enum RevSummaryStatus { Failed = 1, InProgress = 2, Warning = 3, Success = 4 }

        /// <summary>
        /// InitializeComponent must run first so the header height (18) exists before the brush is
        /// sized. InitToolStrip must run before LinkHandlers, or subscribing to comboResultType
        /// would throw.
        /// </summary>
        public RestoreHistorySection()
        {
            InitializeComponent();
            InitToolStrip();
            gridRevisions.AutoWidthColMode = iGAutoWidthColMode.HeaderAndCells;
            gridRevisions.AutoResizeCols = true;

            _HeaderGradient = CustomColor.CreateGradientBrushForGridHeader(gridRevisions.Header.Height);

            gridRevisions.RowMode = true;
            // The Database column is hidden, but AddRow still fills it.
            gridRevisions.Cols[S_KEY_DATABASE_COL].Visible = false;

            // Makes every cell read-only and hands header backgrounds to the custom-draw handler.
            foreach (iGCol col in gridRevisions.Cols)
            {
                col.CellStyle.ReadOnly = iGBool.True;
                col.ColHdrStyle.CustomDrawFlags = iGCustomDrawFlags.Background;
            }

            LinkHandlers();

            gridRevisions.DoAutoResizeCols();
            // One scroll-arrow step moves exactly one row, which is 18 px here.
            gridRevisions.VScrollBar.SmallChange = gridRevisions.DefaultRow.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup that defines six columns in key order: Status, Type, Database,
        /// BackupStarted, RestoreStarted and Size. The Size column sorts by AuxValue, so rows order
        /// by the raw size that AddRow stores there, not by the formatted text.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RestoreHistorySection));
            iGColPattern colStatus = new iGColPattern();
            iGColPattern colType = new iGColPattern();
            iGColPattern colDatabase = new iGColPattern();
            iGColPattern colBackupStarted = new iGColPattern();
            iGColPattern colRestoreStarted = new iGColPattern();
            iGColPattern colSize = new iGColPattern();
            historyGridCol0CellStyle = new iGCellStyle(true);
            historyGridCol0ColHdrStyle = new iGColHdrStyle(true);
            historyGridCol1CellStyle = new iGCellStyle(true);
            historyGridCol1ColHdrStyle = new iGColHdrStyle(true);
            historyGridCol3CellStyle = new iGCellStyle(true);
            historyGridCol3ColHdrStyle = new iGColHdrStyle(true);
            historyGridCol4CellStyle = new iGCellStyle(true);
            historyGridCol4ColHdrStyle = new iGColHdrStyle(true);
            historyGridCol8CellStyle1 = new iGCellStyle(true);
            historyGridCol8ColHdrStyle1 = new iGColHdrStyle(true);
            historyGridCol6CellStyle = new iGCellStyle(true);
            historyGridCol6ColHdrStyle = new iGColHdrStyle(true);
            imageList = new ImageList(components);
            imagesToolbar = new ImageList(components);
            contextMenu = new ContextMenuStrip(components);
            menuItemDetail = new ToolStripMenuItem();
            menuItemOpenFolder = new ToolStripMenuItem();
            menuItemTryAgain = new ToolStripMenuItem();
            panelHistory = new PanelEx2();
            panelContent = new Panel();
            panelGrid = new Panel();
            gridRevisions = new iGrid();
            panelToolbar = new Panel();
            toolBar = new ToolStrip();
            buttonDetails = new ToolStripButton();
            buttonOpenFolder = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            menuItemBackupTypes = new ToolStripDropDownButton();
            menuFilterFull = new ToolStripMenuItem();
            menuFilterDifferential = new ToolStripMenuItem();
            menuFilterTrLog = new ToolStripMenuItem();
            dateRangeControl = new DateRangeControl();
            contextMenu.SuspendLayout();
            panelHistory.SuspendLayout();
            panelContent.SuspendLayout();
            panelGrid.SuspendLayout();
            ((ISupportInitialize)gridRevisions).BeginInit();
            panelToolbar.SuspendLayout();
            toolBar.SuspendLayout();
            SuspendLayout();
            // 
            // historyGridCol6CellStyle / historyGridCol6ColHdrStyle
            // 
            historyGridCol6CellStyle.TextAlign = iGContentAlignment.MiddleRight;
            historyGridCol6ColHdrStyle.TextAlign = iGContentAlignment.MiddleRight;
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "bullet_green_4618.png");
            imageList.Images.SetKeyName(1, "bullet_orange_3862.png");
            imageList.Images.SetKeyName(2, "bullet_red_7445.png");
            // 
            // imagesToolbar
            // 
            imagesToolbar.ImageStream = (ImageListStreamer)resources.GetObject("imagesToolbar.ImageStream");
            imagesToolbar.TransparentColor = Color.Transparent;
            imagesToolbar.Images.SetKeyName(0, "data_into.png");
            imagesToolbar.Images.SetKeyName(1, "data_gear.png");
            imagesToolbar.Images.SetKeyName(2, "download.png");
            imagesToolbar.Images.SetKeyName(3, "folder_view.png");
            imagesToolbar.Images.SetKeyName(4, "data_information.png");
            // 
            // contextMenu
            // 
            contextMenu.Items.AddRange(new ToolStripItem[] { menuItemDetail, menuItemOpenFolder, menuItemTryAgain });
            contextMenu.Name = "contextMenu";
            contextMenu.Size = new Size(153, 92);
            // 
            // menuItemDetail
            // 
            menuItemDetail.Name = "menuItemDetail";
            menuItemDetail.Size = new Size(152, 22);
            menuItemDetail.Text = "Details...";
            // 
            // menuItemOpenFolder
            // 
            menuItemOpenFolder.Name = "menuItemOpenFolder";
            menuItemOpenFolder.Size = new Size(152, 22);
            menuItemOpenFolder.Text = "Open Folder";
            // 
            // menuItemTryAgain
            // 
            menuItemTryAgain.Name = "menuItemTryAgain";
            menuItemTryAgain.Size = new Size(152, 22);
            menuItemTryAgain.Text = "Try Again";
            // 
            // panelHistory
            // 
            panelHistory.Collapsed = false;
            panelHistory.CollapsedHeight = 25;
            panelHistory.Controls.Add(panelContent);
            panelHistory.Dock = DockStyle.Fill;
            panelHistory.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            panelHistory.Location = new Point(0, 0);
            panelHistory.Name = "panelHistory";
            panelHistory.Size = new Size(780, 299);
            panelHistory.SubTitle = "";
            panelHistory.TabIndex = 3;
            panelHistory.Title = "Recent Restore History:";
            // 
            // panelContent
            // 
            panelContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelContent.BorderStyle = BorderStyle.FixedSingle;
            panelContent.Controls.Add(panelGrid);
            panelContent.Controls.Add(panelToolbar);
            panelContent.Location = new Point(10, 30);
            panelContent.Name = "panelContent";
            panelContent.Size = new Size(762, 259);
            panelContent.TabIndex = 2;
            // 
            // panelGrid
            // 
            panelGrid.Controls.Add(gridRevisions);
            panelGrid.Dock = DockStyle.Fill;
            panelGrid.Location = new Point(0, 28);
            panelGrid.Name = "panelGrid";
            panelGrid.Size = new Size(760, 229);
            panelGrid.TabIndex = 5;
            // 
            // gridRevisions
            // 
            gridRevisions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridRevisions.AutoResizeCols = true;
            gridRevisions.BorderStyle = iGBorderStyle.System;
            colStatus.CellStyle = historyGridCol0CellStyle;
            colStatus.ColHdrStyle = historyGridCol0ColHdrStyle;
            colStatus.Key = S_KEY_STATUS_COL;
            colStatus.Text = "Status";
            colStatus.Width = 137;
            colType.CellStyle = historyGridCol1CellStyle;
            colType.ColHdrStyle = historyGridCol1ColHdrStyle;
            colType.Key = S_KEY_TYPE_COL;
            colType.Text = "Backup Type";
            colType.Width = 113;
            colDatabase.CellStyle = historyGridCol3CellStyle;
            colDatabase.ColHdrStyle = historyGridCol3ColHdrStyle;
            colDatabase.Key = S_KEY_DATABASE_COL;
            colDatabase.Text = "Database";
            colDatabase.Width = 146;
            colBackupStarted.CellStyle = historyGridCol4CellStyle;
            colBackupStarted.ColHdrStyle = historyGridCol4ColHdrStyle;
            colBackupStarted.Key = S_KEY_BACKUP_STARTED_COL;
            colBackupStarted.Text = "Backup Started";
            colBackupStarted.Width = 187;
            colRestoreStarted.CellStyle = historyGridCol8CellStyle1;
            colRestoreStarted.ColHdrStyle = historyGridCol8ColHdrStyle1;
            colRestoreStarted.Key = S_KEY_RESTORE_STARTED_COL;
            colRestoreStarted.Text = "Restore Started";
            colRestoreStarted.Width = 78;
            colSize.CellStyle = historyGridCol6CellStyle;
            colSize.ColHdrStyle = historyGridCol6ColHdrStyle;
            colSize.Key = S_KEY_BACKUP_SIZE_COL;
            colSize.SortType = iGSortType.ByAuxValue;
            colSize.Text = "Backup Size (on disk)";
            colSize.Width = 100;
            gridRevisions.Cols.AddRange(new iGColPattern[] { colStatus, colType, colDatabase, colBackupStarted, colRestoreStarted, colSize });
            gridRevisions.DefaultRow.Height = 18;
            gridRevisions.Header.Appearance = iGControlPaintAppearance.StyleFlat;
            gridRevisions.Header.Height = 18;
            gridRevisions.Header.HotTracking = false;
            gridRevisions.Header.UseXPStyles = false;
            gridRevisions.ImageList = imageList;
            gridRevisions.Location = new Point(0, 0);
            gridRevisions.Name = "gridRevisions";
            gridRevisions.Size = new Size(761, 229);
            gridRevisions.TabIndex = 3;
            // 
            // panelToolbar
            // 
            panelToolbar.AutoSize = true;
            panelToolbar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelToolbar.Controls.Add(toolBar);
            panelToolbar.Controls.Add(dateRangeControl);
            panelToolbar.Dock = DockStyle.Top;
            panelToolbar.Location = new Point(0, 0);
            panelToolbar.Name = "panelToolbar";
            panelToolbar.Size = new Size(760, 28);
            panelToolbar.TabIndex = 4;
            // 
            // toolBar
            // 
            toolBar.Dock = DockStyle.Fill;
            toolBar.GripStyle = ToolStripGripStyle.Hidden;
            toolBar.Items.AddRange(new ToolStripItem[] { buttonDetails, buttonOpenFolder, toolStripSeparator2, menuItemBackupTypes });
            toolBar.Location = new Point(0, 0);
            toolBar.Name = "toolBar";
            toolBar.RenderMode = ToolStripRenderMode.System;
            toolBar.Size = new Size(760, 28);
            toolBar.TabIndex = 2;
            toolBar.Text = "toolStrip1";
            // 
            // buttonDetails
            // 
            buttonDetails.Image = (Image)resources.GetObject("buttonDetails.Image");
            buttonDetails.ImageTransparentColor = Color.Magenta;
            buttonDetails.Name = "buttonDetails";
            buttonDetails.Size = new Size(71, 25);
            buttonDetails.Text = "Details...";
            // 
            // buttonOpenFolder
            // 
            buttonOpenFolder.Image = (Image)resources.GetObject("buttonOpenFolder.Image");
            buttonOpenFolder.ImageTransparentColor = Color.Magenta;
            buttonOpenFolder.Name = "buttonOpenFolder";
            buttonOpenFolder.Size = new Size(101, 25);
            buttonOpenFolder.Text = "Open Folder...";
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 28);
            // 
            // menuItemBackupTypes
            // 
            menuItemBackupTypes.DisplayStyle = ToolStripItemDisplayStyle.Text;
            menuItemBackupTypes.DropDownItems.AddRange(new ToolStripItem[] { menuFilterFull, menuFilterDifferential, menuFilterTrLog });
            menuItemBackupTypes.Image = (Image)resources.GetObject("menuItemBackupTypes.Image");
            menuItemBackupTypes.ImageTransparentColor = Color.Magenta;
            menuItemBackupTypes.Name = "menuItemBackupTypes";
            menuItemBackupTypes.Size = new Size(88, 25);
            menuItemBackupTypes.Text = "Backup Type";
            // 
            // menuFilterFull
            // 
            menuFilterFull.Checked = true;
            menuFilterFull.CheckOnClick = true;
            menuFilterFull.CheckState = CheckState.Checked;
            menuFilterFull.Name = "menuFilterFull";
            menuFilterFull.Size = new Size(159, 22);
            menuFilterFull.Text = "Full";
            // 
            // menuFilterDifferential
            // 
            menuFilterDifferential.Checked = true;
            menuFilterDifferential.CheckOnClick = true;
            menuFilterDifferential.CheckState = CheckState.Checked;
            menuFilterDifferential.Name = "menuFilterDifferential";
            menuFilterDifferential.Size = new Size(159, 22);
            menuFilterDifferential.Text = "Differential";
            // 
            // menuFilterTrLog
            // 
            menuFilterTrLog.Checked = true;
            menuFilterTrLog.CheckOnClick = true;
            menuFilterTrLog.CheckState = CheckState.Checked;
            menuFilterTrLog.Name = "menuFilterTrLog";
            menuFilterTrLog.Size = new Size(159, 22);
            menuFilterTrLog.Text = "Transaction Log";
            // 
            // dateRangeControl
            // 
            dateRangeControl.BackColor = SystemColors.Control;
            dateRangeControl.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dateRangeControl.Location = new Point(3, 3);
            dateRangeControl.Name = "dateRangeControl";
            dateRangeControl.Size = new Size(417, 22);
            dateRangeControl.TabIndex = 1;
            // 
            // RestoreHistorySection
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(panelHistory);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            Name = "RestoreHistorySection";
            Size = new Size(780, 299);
            contextMenu.ResumeLayout(false);
            panelHistory.ResumeLayout(false);
            panelHistory.PerformLayout();
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            panelGrid.ResumeLayout(false);
            ((ISupportInitialize)gridRevisions).EndInit();
            panelToolbar.ResumeLayout(false);
            panelToolbar.PerformLayout();
            toolBar.ResumeLayout(false);
            toolBar.PerformLayout();
            ResumeLayout(false);
        }

        private void LinkHandlers()
        {
            panelHistory.CollapseChanged += new EventHandler(panelHistory_CollapseChanged);
            gridRevisions.CustomDrawColHdrBackground += new iGCustomDrawColHdrEventHandler(gridRevisions_CustomDrawColHdrBackground);

            comboResultType.SelectedIndexChanged += (sender, e) => OnParamsChanged();
            dateRangeControl.ValueChanged += (sender, e) => OnParamsChanged();
            gridRevisions.CurRowChanged += (s, e) => UpdateToolBarState();

            // On a right-click, the row under the mouse becomes the current row before the menu
            // appears, so the menu items and UpdateToolBarState act on that row. The index check
            // ignores clicks below the last row.
            gridRevisions.CellMouseDown += (s, e) =>
            {
                iGrid grid = s as iGrid;
                if (e.Button != MouseButtons.Right || e.RowIndex >= grid.Rows.Count)
                    return;

                grid.CurRow = grid.Rows[e.RowIndex];
            };

            // The context menu opens only when the current row carries a value in Tag.
            gridRevisions.CellMouseUp += (s, e) =>
            {
                iGrid grid = s as iGrid;
                if (e.Button != MouseButtons.Right || grid.CurRow == null || grid.CurRow.Tag == null)
                    return;

                contextMenu.Show(grid.PointToScreen(e.MousePos));
            };

            gridRevisions.CellDoubleClick += (sender, e) => RequestDetails();
            menuItemDetail.Click += (sender, e) => RequestDetails();
            // Reuses the toolbar button's handler, so both paths open the same folder.
            menuItemOpenFolder.Click += (sender, e) => buttonOpenFolder.PerformClick();
            buttonDetails.Click += (sender, e) => RequestDetails();
            buttonOpenFolder.Click += new EventHandler(linkOpenFolder_Click);

            //link backup type menu
            menuItemBackupTypes.DropDown.Closing += new ToolStripDropDownClosingEventHandler(buttonStatesDropDown_Closing);

            // Each check toggle sets the flag that cancels the next close of the drop-down. This
            // keeps the menu open while the user ticks several types, and each toggle still raises
            // ParamsChanged.
            EventHandler changeFilter = (sender, e) =>
            {
                this.DontCloseComboBackupTypes = true; 
                OnParamsChanged();
            };

            foreach (ToolStripMenuItem item in menuItemBackupTypes.DropDownItems)
                item.CheckedChanged += changeFilter;

            menuItemTryAgain.Click += new EventHandler(menuItemTryAgain_Click);
        }

        /// <summary>
        /// Set by a backup-type toggle and cleared by the Closing handler. As a result, exactly one
        /// close is cancelled per toggle.
        /// </summary>
        private bool DontCloseComboBackupTypes = false;
        /// <summary>
        /// When the flag is set, this close is cancelled and the flag is reset, so a later click
        /// outside the menu closes it normally.
        /// </summary>
        void buttonStatesDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (DontCloseComboBackupTypes)
            {
                e.Cancel = true;
                this.DontCloseComboBackupTypes = false;
            }
        }

        /// <summary>
        /// Opens Explorer with the selected revision's file highlighted. It does nothing when there
        /// is no current row or the row has no revision.
        /// </summary>
        private void linkOpenFolder_Click(object sender, EventArgs e)
        {
            if (gridRevisions.CurRow == null)
                return;

            RestoredRevision revision = gridRevisions.CurRow.Tag as RestoredRevision;
            if (revision == null)
                return;

            LinkOpener.SelectFileInExplorer(this.ParentForm, revision.Filename);
        }

        /// <summary>
        /// A collapsed panel shrinks the control to CollapsedHeight (25). Expanding it again
        /// recomputes the full height through AdjustSize.
        /// </summary>
        private void panelHistory_CollapseChanged(object sender, EventArgs e)
        {
            if (panelHistory.Collapsed)
                this.Height = panelHistory.CollapsedHeight;
            else
                AdjustSize();
        }

        private void OnParamsChanged()
        {
            if (ParamsChanged != null)
                ParamsChanged(this, EventArgs.Empty);
        }

        #region Methods

        internal void gridRevisions_CustomDrawColHdrBackground( object sender, iGCustomDrawColHdrEventArgs e )
        {
            e.Graphics.FillRectangle(_HeaderGradient, e.Bounds);
        }

        /// <summary>
        /// Asks the executor of the main form's selected object to retry this revision, identified
        /// by TaskId and Guid. It returns quietly when there is no executor and shows a non-empty
        /// Error in a message box. The menu item is visible only for failed rows.
        /// </summary>
        void menuItemTryAgain_Click(object sender, EventArgs e)
        {
            MainForm mainForm = this.ParentForm as MainForm;
            var dbObject = mainForm.Env.GetSelectedObject();
            
            var serviceManager = dbObject.GetExecutor();

            if (serviceManager == null)
                return;

            RestoredRevision revision = GetSelectedRevision();
            var result = serviceManager.TryRestoreAgain(revision.TaskId, revision.Guid);
            
            if (!String.IsNullOrEmpty(result.Error))
                MsgBox.ShowError(mainForm, result.Error);
        }

        /// <summary>
        /// Returns null when nothing is selected or the current row holds no RestoredRevision.
        /// </summary>
        public RestoredRevision SelectedRevision
        {
            get
            {
                if (gridRevisions.CurRow == null)
                    return null;

                var revision = gridRevisions.CurRow.Tag as RestoredRevision;
                return revision;
            }
        }

        private RestoredRevision GetSelectedRevision()
        {
            if (gridRevisions.CurRow == null)
                return null;

            var revision = gridRevisions.CurRow.Tag as RestoredRevision;
            return revision;
        }

        /// <summary>
        /// Raises DetailsRequested only when a revision is selected. Double-click, the context menu
        /// and the toolbar button all come here.
        /// </summary>
        private void RequestDetails()
        {
            RestoredRevision revision = GetSelectedRevision();
            if (revision == null)
                return;

            if (DetailsRequested != null)
                DetailsRequested(this, new Args<RestoredRevision>(revision));
        }

        public event EventHandler<Args<RestoredRevision>> DetailsRequested;

        /// <summary>
        /// Rebuilds all rows from the given array, and a null array leaves the grid empty. Before
        /// clearing, it records the scroll position and the Guid of the selected revision so both
        /// can be restored after the rebuild.
        /// </summary>
        public void ViewHistory( RestoredRevision[] revisions )
        {
            int vpos = gridRevisions.VScrollBar.Value;
            Guid selGuid;
            int selColIndex;
            // Selection is remembered only when a current cell exists. A current row whose Tag is
            // not a revision is treated as having no selection.
            if (gridRevisions.CurCell == null)
            {
                selGuid = Guid.Empty;
                selColIndex = -1;
            }
            else
            { 
                RestoredRevision oldSel = gridRevisions.CurRow.Tag as RestoredRevision;
                selGuid = oldSel != null ? oldSel.Guid : Guid.Empty;
                selColIndex = gridRevisions.CurCell.ColIndex;
            }

            gridRevisions.BeginUpdate();

            gridRevisions.Rows.Clear();

            if (revisions != null)
            {
                foreach (RestoredRevision revision in revisions)
                    AddRow(revision);
            }

            gridRevisions.VScrollBar.Value = vpos;
            // The rows are re-sorted with the grid's current sort settings after being added.
            gridRevisions.Sort();

            // Reselects the row with the same Guid, if it is still present. Otherwise the first
            // row becomes current, provided there are any rows.
            if (selGuid != Guid.Empty && selColIndex > -1)
            {
                foreach (iGRow row in gridRevisions.Rows)
                {
                    RestoredRevision revision = row.Tag as RestoredRevision;
                    if (revision == null || revision.Guid != selGuid)
                        continue;

                    gridRevisions.CurRow = row;
                    break;
                }
            }

            if (gridRevisions.CurRow == null && gridRevisions.Rows.Count > 0)
                gridRevisions.CurRow = gridRevisions.Rows[0];

            // When the vertical scroll bar shows, the last column's vertical line is drawn and the
            // last row's horizontal line is hidden; without the scroll bar the reverse applies.
            gridRevisions.GridLines.VerticalLastCol.Width = gridRevisions.VScrollBar.Visible ? 1 : 0;
            gridRevisions.GridLines.HorizontalLastRow.Width = gridRevisions.VScrollBar.Visible ? 0 : 1;

            gridRevisions.EndUpdate();
            AdjustSize();

            // The toolbar must be refreshed because the selected revision may have changed or
            // disappeared.
            UpdateToolBarState();
        }

        /// <summary>
        /// Empties the grid and disables the selection-based actions, without raising any events.
        /// </summary>
        public void Clear()
        {
            gridRevisions.CurRow = null;
            gridRevisions.Rows.Clear();

            UpdateToolBarState();
        }

        /// <summary>
        /// Sizes the content for exactly ten rows, however many rows exist. For example, with Top
        /// 0, header 18, rows 18 and border b, the height is 198 + 2b. The panel then gets 197 +
        /// 2b, and the control adds its top offset of 30 plus a 10 px margin.
        /// </summary>
        private void AdjustSize()
        {
            int height = gridRevisions.Top + gridRevisions.Header.Height;
            height += gridRevisions.DefaultRow.Height * 10;
            height += 2 * gridRevisions.BorderWidth;

            panelContent.Height = height - 1;

            if (panelHistory.Collapsed)
                this.Height = this.panelHistory.CollapsedHeight;
            else
                this.Height = panelContent.Top + panelContent.Height + 10;
        }

        /// <summary>
        /// Fills one row and stores the revision in Tag for later lookups. The Type cell is set
        /// only when both the backup type and the storage type are known. Date cells stay empty
        /// when the value is DateTime.MinValue or null, and are otherwise shown in local time.
        /// </summary>
        private void AddRow( RestoredRevision revision )
        {
            iGRow row = gridRevisions.Rows.Add();

            row.Cells[S_KEY_STATUS_COL].Value = GetStatusTextFor(revision);
            row.Cells[S_KEY_STATUS_COL].ImageIndex = GetImageIndexFor(revision);
            if (revision.BackupType != RevBackupType.None && revision.StorageType != RevStorageType.None)
                row.Cells[S_KEY_TYPE_COL].Value = EnumConvertor.BackupTypeToDesc(revision.BackupType, revision.StorageType);

            row.Cells[S_KEY_DATABASE_COL].Value = revision.TargetDbName;

            if (revision.BackupStartedUtc > DateTime.MinValue)
            {
                iGCell cell = row.Cells[S_KEY_BACKUP_STARTED_COL];
                cell.Value = revision.BackupStartedUtc.ToLocalTime(); 
            }

            if (revision.RestoreStartedUtc.HasValue && revision.RestoreStartedUtc.Value > DateTime.MinValue)
            {
                iGCell cell = row.Cells[S_KEY_RESTORE_STARTED_COL];
                cell.Value = revision.RestoreStartedUtc.Value.ToLocalTime(); 
            }

            // The raw size goes into AuxValue, which the Size column sorts on. The formatted text
            // goes into Value for display.
            row.Cells[S_KEY_BACKUP_SIZE_COL].AuxValue = revision.RevisionSize;
            row.Cells[S_KEY_BACKUP_SIZE_COL].Value = GetRevisionSizeText(revision);

            row.Tag = revision;

            // Rows whose restore failed have every cell drawn in red.
            if (revision.RestoreStatus == RestoredRevisionStatus.Failed)
            {
                foreach (iGCell cell in row.Cells)
                    cell.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// When part of the backup still has to be downloaded, both sizes are shown, for example
        /// "&lt;size&gt; (need to download &lt;remaining&gt;)". Otherwise only the size is shown.
        /// </summary>
        private string GetRevisionSizeText(RestoredRevision revision)
        {
            if (revision.SizeToDownload > 0)
            { 
                return String.Format("{0} (need to download {1})",
                    DataFormater.GetFormatSize(revision.RevisionSize),
                    DataFormater.GetFormatSize(revision.SizeToDownload));
            }
            return DataFormater.GetFormatSize(revision.RevisionSize);
        }

        /// <summary>
        /// The restore status takes precedence. The download status is consulted only when the
        /// restore status matches none of these cases, and an empty string is returned when neither
        /// matches.
        /// </summary>
        private string GetStatusTextFor( RestoredRevision revision )
        {
            switch (revision.RestoreStatus)
            {
                case RestoredRevisionStatus.Restoring:
                    return "Restoring";
                case RestoredRevisionStatus.Restored:
                    return "Restored";
                case RestoredRevisionStatus.Failed:
                    return "Restore Failed";
                case RestoredRevisionStatus.Skipped:
                    return "Skipped";
                case RestoredRevisionStatus.Cancelled:
                    return "Cancelled";
            }

            switch (revision.DownloadStatus)
            {
                case RestoredRevisionDownloadStatus.InProgress:
                    return "Downloading";
                case RestoredRevisionDownloadStatus.None:
                case RestoredRevisionDownloadStatus.Scheduled:
                    return "Restore pending";
                case RestoredRevisionDownloadStatus.Cancelled:
                    return "Cancelled";
                case RestoredRevisionDownloadStatus.Failed:
                    return "Download Failed";            
            }

            return String.Empty;
        }

        /// <summary>
        /// Index 0 is the green bullet, 1 the orange and 2 the red, following the image list keys.
        /// Cancelled and any other status fall back to green.
        /// </summary>
        private int GetImageIndexFor( RestoredRevision revision )
        {
            switch (revision.RestoreStatus)
            {
                case RestoredRevisionStatus.Restoring:
                    return 0;
                case RestoredRevisionStatus.Restored:
                    return 0;
                case RestoredRevisionStatus.Failed:
                    return 2;
                case RestoredRevisionStatus.Skipped:
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Turns the checked backup-type items into flags. If all three are unchecked, the flags
        /// are None. OnlyFail is true only when "Failed" (index 1) is selected.
        /// </summary>
        public RestoreHistoryRequestDetails GetRequestDetails()
        {
            RevBackupTypeFlags backupTypes = RevBackupTypeFlags.None;
            if (this.menuFilterFull.Checked)
                backupTypes |= RevBackupTypeFlags.Full;

            if (this.menuFilterDifferential.Checked)
                backupTypes |= RevBackupTypeFlags.Differential;

            if (this.menuFilterTrLog.Checked)
                backupTypes |= RevBackupTypeFlags.TransactionLog;

            RestoreHistoryRequestDetails details = new RestoreHistoryRequestDetails()
            {
                DateRange = dateRangeControl.GetHistoryRange(),
                OnlyFail = comboResultType.SelectedIndex == 1,
                BackupTypes = backupTypes
            };
            return details;
        }

        /// <summary>
        /// Appends a label, the result-type combo and the date range control after the designer's
        /// items. Hosting them in ToolStripControlHost places them inside the tool strip.
        /// </summary>
        private void InitToolStrip()
        {
            toolBar.Items.Add(new ToolStripLabel("Result type:"));

            comboResultType = new ComboBox()
            {
                Width = 60,
                Font = this.Font,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Items = { "All", "Failed" },
                SelectedIndex = 0
            };

            toolBar.Items.Add(new ToolStripControlHost(comboResultType));

            dateRangeControl.AutoSize = true;
            toolBar.Items.Add(new ToolStripControlHost(dateRangeControl));
            dateRangeControl.BackColor = SystemColors.Control;

            toolBar.ImageList = imagesToolbar;
            buttonOpenFolder.ImageIndex = 3;
            buttonDetails.ImageIndex = 4;

            buttonOpenFolder.ToolTipText = "Open folder containing this backup";
            buttonDetails.ToolTipText = "Show details for this backup";
        }

        /// <summary>
        /// Open Folder is enabled only for a selected revision on a local server agent, since the
        /// file must be reachable from this machine. Details needs only a selected revision. Try
        /// Again appears when either the restore or the download failed.
        /// </summary>
        private void UpdateToolBarState()
        {
            MainForm mainForm = this.ParentForm as MainForm;

            bool isLocal = false;
            if (mainForm != null)
            {
                InstanceAndDb grab = mainForm.Env.GetSelectedObject();
                isLocal = grab.Instance != null && grab.Instance.Agent != null && grab.Instance.Agent.IsLocalServer;
            }

            RestoredRevision revision = gridRevisions.CurRow != null ? gridRevisions.CurRow.Tag as RestoredRevision : null;

            buttonOpenFolder.Enabled = menuItemOpenFolder.Enabled = revision == null ? false : isLocal;
            buttonDetails.Enabled = menuItemDetail.Enabled = (revision != null);
            menuItemTryAgain.Visible = revision != null && (revision.RestoreStatus == RestoredRevisionStatus.Failed || revision.DownloadStatus == RestoredRevisionDownloadStatus.Failed);
        }

        #endregion
    }
}
