/*
 * Paints a one-row column header whose cell widths are recomputed from the current client width on
 * every paint. Callers pass column definitions through ApplyColumns, which also sizes the width
 * array that OnPaint fills in parallel with the column list. Widths are resolved in three passes:
 * fixed pixel columns first, then percent columns as shares of the width left after them, and
 * finally the first fill column takes whatever remains. Each cell's text is then drawn centred,
 * with a separator line before every column but the first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Collections.Generic;


namespace TalreRix.GuiTool.Forms
{

    /// <summary>
    /// Header control for SQL Server object list
    /// Based on EvteRio.Windows.iGridElements.iGridLeaf scripts,
    /// includes multiple row header (just one row is supported),
    /// column grouping is not supported.
    /// </summary>
    public partial class DownloadListHeader : UserControl
    {
        // Constants
        private int HEADER_HEIGHT = 20;

        /// <summary>
        /// Decides which OnPaint pass sets a column's width. The Width value is read as pixels for
        /// FixedSize, as a percent of the space left after fixed columns for Percents, and is not
        /// read at all for AllContent.
        /// </summary>
        public enum HeaderSizeType
        {
            Percents, // Size in percents
            AllContent, // All free space, just one AllContent column is allowed
            FixedSize // Size in pixels
        };

        /// <summary>
        /// Info about header column
        /// </summary>
        public class HeaderColumn
        {
            /// <summary>
            /// Header text
            /// </summary>
            public string Text { get; set; }

            /// <summary>
            /// Value viriant depends on the Type value:
            ///  - Percents: 1..100
            ///  - AllContent: any positive value
            ///  - FiedSize: positive value > 0
            /// </summary>
            public int Width { get; set; }

            /// <summary>
            /// Width calculation type
            /// </summary>
            public HeaderSizeType Type { get; set; }

            /// <summary>
            /// Def ctor
            /// </summary>
            public HeaderColumn()
            {
            }

            public HeaderColumn(string text, HeaderSizeType type, int width)
            {
                Text = text;
                Type = type;
                Width = width;
            }

            public override string ToString()
            {
                return string.Format("{0} ({1}, {2})", Text, Type, Width);
            }
        }

        /// <summary>
        /// Built once in the constructor from a vertical gradient spanning HEADER_HEIGHT pixels;
        /// PenBorder draws the column separators with the same gradient.
        /// </summary>
        Brush BrushSelected;
        Pen PenBorder;

        List<HeaderColumn> HeaderColumns;
        int[] ColumnWidths;

        StringFormat sfCenter;

        /// <summary>
        /// Copies the items, so later changes to the passed list do not affect the header.
        /// ColumnWidths is reallocated to the new count and stays at zero until the next paint.
        /// </summary>
        public void ApplyColumns(IList<HeaderColumn> headerColumns)
        {
            HeaderColumns.Clear();

            foreach (HeaderColumn column in headerColumns)
                HeaderColumns.Add(column);

            ColumnWidths = new int[headerColumns.Count];
        }

        public DownloadListHeader()
        {
            HeaderColumns = new List<HeaderColumn>();

            InitializeComponent();

            BrushSelected = new LinearGradientBrush(new Point(0, 0), 
                                                    new Point(0, HEADER_HEIGHT), 
                                                    Color.FromArgb(221, 235, 253), 
                                                    Color.FromArgb(194, 220, 253)); 
            PenBorder = new Pen(BrushSelected);

            // ResizeRedraw makes every resize repaint, which keeps the computed widths in step
            // with the control width.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            sfCenter = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rect = this.ClientRectangle;
            
            e.Graphics.FillRectangle(SystemBrushes.Window, rect); 

            int fixedColumnWidths = 0;

            // Calculate exactly width columns
            for (int i = 0; i < HeaderColumns.Count; i++)
            {
                HeaderColumn column = HeaderColumns[i];

                if (column.Type == HeaderSizeType.FixedSize)
                {
                    ColumnWidths[i] = column.Width;
                    fixedColumnWidths += column.Width;
                }
            }

            // Example: a 300 px control with a 60 px fixed column leaves 240. A 50 percent column
            // then gets 120 (integer division truncates any fraction), and an AllContent column
            // gets 300 - 180 = 120.
            int clientAreaWidth = rect.Width - fixedColumnWidths;

            for (int i = 0; i < HeaderColumns.Count; i++)
            {
                HeaderColumn column = HeaderColumns[i];

                if (column.Type == HeaderSizeType.Percents)
                {
                    int width = (clientAreaWidth * column.Width) / 100;
                    ColumnWidths[i] = width;
                    fixedColumnWidths += width;
                }
            }

            for (int i = 0; i < HeaderColumns.Count; i++)
            {
                HeaderColumn column = HeaderColumns[i];
                if (column.Type == HeaderSizeType.AllContent)
                {
                    // The break gives the leftover only to the first AllContent column. If there
                    // is none, the space to the right of the last column stays blank.
                    ColumnWidths[i] = rect.Width - fixedColumnWidths;
                    break;
                }
            }

            int left = 0;

            for (int i = 0; i < HeaderColumns.Count; i++)
            {
                HeaderColumn column = HeaderColumns[i];
                int width = ColumnWidths[i];

                Rectangle rectCell = new Rectangle(left, 0, width, rect.Height);
                
                // A separator goes at the left edge of every cell after the first, so n columns
                // draw n - 1 lines.
                if (i > 0)
                {
                    e.Graphics.DrawLine(PenBorder, rectCell.Left, rectCell.Top, rectCell.Left, rectCell.Bottom);
                }

                e.Graphics.DrawString(column.Text, this.Font, SystemBrushes.WindowText, rectCell, sfCenter);

                left += width;
            }
        }
    }
}
