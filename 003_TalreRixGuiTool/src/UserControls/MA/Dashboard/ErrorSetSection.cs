/*
 * Shows error and warning items in a collapsible section made of a date range picker and a grid,
 * and lets the user dismiss items. Data enters through ViewErrors, which rebuilds the rows with
 * AddRow and stores each row's ErrorItem in its Tag. It then calls _AdjustContentSize to fit the
 * content panel to between 2 and 5 rows, and AdjustSize to size the control from that panel. The
 * mouse handlers share two pieces of state: the tooltip fields, which track which description cell
 * has its tooltip shown, and _LinkCell, which tracks the Dismiss cell styled as a link. Date range
 * changes are reported as ParamsChanged and Dismiss clicks as DismissWasClicked.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls.General;
using System.Drawing;
using TalreRix.SharedLocalBLL.DAL;
using EvteRio.Windows.iGridLib;
using System.Drawing.Drawing2D;
using TalreRix.GuiTool.UiStyle;

namespace TalreRix.GuiTool.UserControls.MA.Dashboard
{
    public partial class ErrorSetSection : UserControl
    {
        /// <summary>
        /// Row and column of the description cell whose tooltip is shown, or -1 when none;
        /// HideTooltip resets both.
        /// </summary>
        private int _ToolTipRowIndex = - 1;
        private int _TooltipColIndex = - 1;

        /// <summary>
        /// Bounds used by _AdjustContentSize: the panel always reserves room for at least 2 rows
        /// and grows to at most 5.
        /// </summary>
        private const int I_MIN_VISIBLE_ROW_COUNT = 2;
        private const int I_MAX_VISIBLE_ROW_COUNT = 5;

        /// <summary>
        /// Indexes follow the order of the six column patterns added to the grid: Status,
        /// Description, Databases, Count, Date, Dismiss.
        /// </summary>
        public const int I_STATUS = 0;
        public const int I_DESC = 1;
        public const int I_DATABASES = 2;
        public const int I_COUNT = 3;
        public const int I_DATE = 4;
        public const int I_DISMISS = 5;
        
        private LinearGradientBrush _HeaderGradient;
        /// <summary>
        /// Set by ViewErrors for a null or empty array and cleared by Clear; the Paint handler
        /// draws its message only while this is set and the grid has no rows.
        /// </summary>
        private bool _ShowNoErrorMessage;
        private bool _TooltipVisisble = false;
        private Font _FontHyperLink;
        /// <summary>
        /// Dismiss cell currently styled as a hyperlink under the mouse, or null.
        /// </summary>
        private iGCell _LinkCell;

        public event EventHandler ParamsChanged;
        public event EventHandler DismissWasClicked;

        public ErrorSetSection()
        {
            InitializeComponent();

            gridErrors.AutoWidthColMode = iGAutoWidthColMode.HeaderAndCells;
            
            gridErrors.AutoResizeCols = true;
            gridErrors.GridLines.VerticalLastCol.Width = 0;

            _FontHyperLink = new Font(gridErrors.Font, FontStyle.Underline);
  
            gridErrors.RowMode = true;
            foreach (iGCol col in gridErrors.Cols)
            {
                col.CellStyle.ReadOnly = iGBool.NotSet;
                // Requesting custom background drawing is what lets the CustomDrawColHdrBackground
                // handler paint the gradient in every header.
                col.ColHdrStyle.CustomDrawFlags = iGCustomDrawFlags.Background;
            }

            _HeaderGradient = CustomColor.CreateGradientBrushForGridHeader(gridErrors.Header.Height);
            LinkHandlers();
            gridErrors.DoAutoResizeCols();

            // Minimum widths are capped at 100 after fitting to content: a column fitted to 60
            // gets MinWidth 60, one fitted to 140 gets 100. The Count and Date columns also get a
            // MaxWidth of at least 100.
            gridErrors.Cols[1].MinWidth = Math.Min(gridErrors.Cols[1].Width, 100);
            gridErrors.Cols[2].MinWidth = Math.Min(gridErrors.Cols[2].Width, 100);
            gridErrors.Cols[3].MinWidth = Math.Min(gridErrors.Cols[3].Width, 100);
            gridErrors.Cols[3].MaxWidth = Math.Max(gridErrors.Cols[3].Width, 100);
            gridErrors.Cols[4].MinWidth = Math.Min(gridErrors.Cols[4].Width, 100);
            gridErrors.Cols[4].MaxWidth = Math.Max(gridErrors.Cols[4].Width, 100);
        }

        /// <summary>
        /// When expanding, the panel height is recomputed before the control height is derived from
        /// it, leaving a 10 pixel bottom margin.
        /// </summary>
        void panelHistory_CollapseChanged(object sender, EventArgs e)
        {
            if (CollapsedPanel.Collapsed)
            {
                this.Height = CollapsedPanel.CollapsedHeight;
            } else
            {
                _AdjustContentSize();
                this.Height = panelContent.Top + panelContent.Height + 10;
            }
        }

        private void LinkHandlers()
        {
            CollapsedPanel.CollapseChanged += panelHistory_CollapseChanged;
            gridErrors.CellMouseMove += gridErrors_CellMouseMove;
            gridErrors.CellMouseEnter += gridErrors_CellMouseEnter;
            gridErrors.CellMouseLeave += gridErrors_CellMouseLeave;
            gridErrors.CellClick += gridErrors_CellClick;
            gridErrors.ColHdrMouseLeave += delegate { HideTooltip(); };
            gridErrors.Paint += new PaintEventHandler(gridErrors_Paint);
            gridErrors.CustomDrawColHdrBackground += 
                delegate(object s, iGCustomDrawColHdrEventArgs e) {
                    e.Graphics.FillRectangle(_HeaderGradient, e.Bounds); };
            dateRangeControl.ValueChanged += dateRangeControl_ValueChanged;
        }

        /// <summary>
        /// Any tooltip is hidden once the pointer leaves the cell it belongs to. In the description
        /// column, _TooltipVisisble stops it from being re-shown on every move within the same
        /// cell. A tooltip appears for 3000 ms only when the text is wider than the cell or spans
        /// several lines.
        /// </summary>
        void gridErrors_CellMouseMove(object sender, iGCellMouseMoveEventArgs e)
        {
            if (e.ColIndex != 1 || _ToolTipRowIndex != e.RowIndex || _TooltipColIndex != e.ColIndex)
            {
                HideTooltip();
            }

            if (e.ColIndex != 1) return;
            if (_TooltipVisisble) return;

            var grid = (iGrid)sender;
            string text = grid.Cells[e.RowIndex, 1].Value.ToString();

            int textSize = TextRenderer.MeasureText(text, grid.Font).Width;
            
            var cellSize = e.Bounds;
            if (textSize <= cellSize.Width && !text.Contains("\n"))
                return;

            toolTip.Show(text, grid, e.MousePos, 3000);
            _TooltipVisisble = true;
            _ToolTipRowIndex = e.RowIndex;
            _TooltipColIndex = e.ColIndex;
        }

        /// <summary>
        /// Entering the Dismiss cell of a row that holds an ErrorItem shows a hand cursor and a
        /// blue underlined cell. Entering any other cell restores the previous link cell.
        /// </summary>
        void gridErrors_CellMouseEnter(object sender, iGCellMouseEnterLeaveEventArgs e)
        {
            if (e.ColIndex != I_DISMISS)
            {
                ResetLinkCell();
                return;
            }

            var grid = (iGrid)sender;
            var error = grid.Rows[e.RowIndex].Tag as ErrorItem;
            if (error == null)
            {
                ResetLinkCell();
                return;
            }

            grid.Cursor = Cursors.Hand;
            _LinkCell = grid.Cells[e.RowIndex, e.ColIndex];
            _LinkCell.ForeColor = Color.Blue;
            _LinkCell.Font = _FontHyperLink;
            grid.Invalidate();
        }

        /// <summary>
        /// Does nothing when no cell is styled; otherwise restores the default cursor, color and
        /// font.
        /// </summary>
        private void ResetLinkCell()
        {
            if (_LinkCell == null) return;

            gridErrors.Cursor = Cursors.Default;
            _LinkCell.ForeColor = SystemColors.WindowText;
            _LinkCell.Font = gridErrors.Font;
            _LinkCell = null;
        }

        void gridErrors_CellMouseLeave(object sender, iGCellMouseEnterLeaveEventArgs e)
        {
            var grid = (iGrid)sender;
            ResetLinkCell();
            grid.Invalidate();
        }

        /// <summary>
        /// Only clicks on a Dismiss cell of a row holding an ErrorItem raise DismissWasClicked. The
        /// event carries no item, and the clicked cell is deselected first.
        /// </summary>
        void gridErrors_CellClick(object sender, iGCellClickEventArgs e)
        {
            var grid = (iGrid)sender;

            if (e.ColIndex != I_DISMISS) return;

            var error = grid.Rows[e.RowIndex].Tag as ErrorItem;
            if (error == null) return;

            grid.Cells[e.RowIndex, e.ColIndex].Selected = false;

            if (DismissWasClicked != null)
                DismissWasClicked(this, EventArgs.Empty);
        }

        void gridErrors_Paint(object sender, PaintEventArgs e)
        {
            if (!_ShowNoErrorMessage) return;

            var grid = sender as iGrid;
            if (grid.Rows.Count == 0)
            {
                Point p = new Point();
                p.Y = grid.Height / 2;

                string text = "There are no errors or warnings";
                // X is clamped to 0, so a grid narrower than the text draws it from the left edge:
                // a width of 100 and a text width of 180 give -40, which becomes 0.
                int x = (grid.Width - TextRenderer.MeasureText(text, grid.Font).Width) / 2;
                p.X = Math.Max(x, 0);

                e.Graphics.DrawString(text, grid.Font, SystemBrushes.WindowText, p);
            }
        }

        void dateRangeControl_ValueChanged(object sender, EventArgs e)
        {
            if (ParamsChanged != null)
                ParamsChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Uses the current panel height without recomputing it; ViewErrors runs _AdjustContentSize
        /// first so that the new row count is reflected.
        /// </summary>
        private void AdjustSize()
        {
            if (CollapsedPanel.Collapsed)
            {
                this.Height = CollapsedPanel.CollapsedHeight;
            }
            else
            {
                this.Height = panelContent.Top + panelContent.Height + 10;
            }
        }

        /// <summary>
        /// Height is the header, plus the visible rows, plus both borders, plus the date range
        /// control. With a 17 pixel header, 18 pixel rows, border b and a 26 pixel date control, 3
        /// rows give 17+54+2b+26 = 97+2b. Zero rows still reserve two rows: 79+2b.
        /// </summary>
        private void _AdjustContentSize()
        {
            int height = gridErrors.Header.Height;
            if (gridErrors.Rows.Count > 0)
            {
                if (gridErrors.Rows.Count >= I_MAX_VISIBLE_ROW_COUNT)
                {
                    height += gridErrors.DefaultRow.Height * I_MAX_VISIBLE_ROW_COUNT;
                } else
                {
                    height += gridErrors.DefaultRow.Height * Math.Max(I_MIN_VISIBLE_ROW_COUNT,
                        gridErrors.Rows.Count);
                }
            }
            else
            {
                height += gridErrors.DefaultRow.Height * I_MIN_VISIBLE_ROW_COUNT;
            }
            height += 2 * gridErrors.BorderWidth;
            height += dateRangeControl.Height;

            // The last row's horizontal grid line is drawn only with 0 or 1 rows.
            gridErrors.GridLines.HorizontalLastRow.Width = (gridErrors.Rows.Count >= I_MIN_VISIBLE_ROW_COUNT) ? 0 : 1;

            // One pixel is taken off only when there are more rows than the 5 that fit.
            if (gridErrors.Rows.Count > I_MAX_VISIBLE_ROW_COUNT)
                height--;

            panelContent.Height = height;
        }

        private void AddRow(ErrorItem error)
        {
            var row = gridErrors.Rows.Add();

            row.Cells[I_STATUS].ImageIndex = GetImageIndexFor(error);
            if (error.Databases != null)
                row.Cells[I_DATABASES].Value = String.Join(",", error.Databases);

            // The time of day is tested on the UTC value, so only exact UTC midnight is shown as a
            // local date alone; any other time is shown as the full local DateTime.
            if (error.LastDateUtc.TimeOfDay.TotalSeconds == 0)
            {
                row.Cells[I_DATE].Value = error.LastDateUtc.ToLocalTime().ToShortDateString();
            }
            else
            {
                row.Cells[I_DATE].Value = error.LastDateUtc.ToLocalTime();
            }
            // The description cell holds the area text followed by the trimmed message.
            row.Cells[I_DESC].Value = error.AreaToString() + error.GetMessage().Trim();
            row.Cells[I_COUNT].Value = error.Count;
            row.Cells[I_DISMISS].Value = "Dismiss";
            row.Cells[I_DISMISS].ForeColor = Color.Blue;

            row.Tag = error;
        }

        private int GetImageIndexFor(ErrorItem error)
        {
            // Warning maps to image 0 and Error to image 1, matching the image list keys; any
            // other severity gets image 0.
            switch(error.Severity)
            {
                case EventsType.Warning: return 0;
                case EventsType.Error: return 1;
                default: return 0;
            }
        }

        public void HideTooltip()
        {
            toolTip.Hide(gridErrors);
            _TooltipVisisble = false;
            _ToolTipRowIndex = -1;
            _TooltipColIndex = -1;
        }

        public HistoryRange GetDateRange()
        {
            return dateRangeControl.GetHistoryRange();
        }

        /// <summary>
        /// Returns null when there is no current row or the row has no Tag.
        /// </summary>
        public ErrorItem GetCurrentItem()
        {
            var row = gridErrors.CurRow;
            if ((row == null) || (row.Tag == null))
                return null;

            return (ErrorItem)row.Tag;
        }

        public void ViewErrors(ErrorItem[] errors)
        {
            // A null array sets the message flag and returns, leaving the existing rows and sizes
            // untouched; an empty array clears the rows.
            _ShowNoErrorMessage = (errors == null) || (errors.Length == 0);
            if (errors == null)
                return;

            // The vertical scroll position is saved before the rows are cleared and restored
            // afterward, so a refresh keeps the view in place.
            int scrollPos = gridErrors.VScrollBar.Value;

            gridErrors.BeginUpdate();
            gridErrors.Rows.Clear();
            foreach(var error in errors)
            {
                AddRow(error);
            }
            gridErrors.VScrollBar.Value = scrollPos;
            gridErrors.Sort();
            gridErrors.Cols[2].AutoWidth();
            gridErrors.Cols[3].AutoWidth();
            gridErrors.EndUpdate();

            _AdjustContentSize();
            AdjustSize();
        }

        /// <summary>
        /// Removes the rows and suppresses the empty message, but only AdjustSize runs, so the
        /// content panel keeps its previous height.
        /// </summary>
        internal void Clear()
        {
            _ShowNoErrorMessage = false;
            gridErrors.Rows.Clear();
            AdjustSize();
        }

    }
}
