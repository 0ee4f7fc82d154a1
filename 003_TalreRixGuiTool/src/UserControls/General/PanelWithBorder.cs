/*
 * Draws a one-pixel line in BorderColor on each side whose flag is set in BorderVisible, using
 * AnchorStyles as a set of sides; changing either property repaints.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A panel that draws a one-pixel line on the sides named in BorderVisible.
    /// </summary>
    public class PanelWithBorder : Panel
    {
        private Color _BorderColor = SystemColors.ControlDark;
        /// <summary>
        /// All four sides by default; AnchorStyles.None draws no line at all.
        /// </summary>
        private AnchorStyles _BorderVisible = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        public PanelWithBorder()
        {
            // ResizeRedraw is needed because the right and bottom lines move with the size.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public AnchorStyles BorderVisible
        {
            get { return _BorderVisible; }
            set { _BorderVisible = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Last pixel column and row inside the control; a line at Width or Height itself would
            // fall outside and not be seen.
            int right = Width - 1;
            int bottom = Height - 1;
            using (var pen = new Pen(_BorderColor))
            {
                if ((_BorderVisible & AnchorStyles.Top) != 0) e.Graphics.DrawLine(pen, 0, 0, right, 0);
                if ((_BorderVisible & AnchorStyles.Bottom) != 0) e.Graphics.DrawLine(pen, 0, bottom, right, bottom);
                if ((_BorderVisible & AnchorStyles.Left) != 0) e.Graphics.DrawLine(pen, 0, 0, 0, bottom);
                if ((_BorderVisible & AnchorStyles.Right) != 0) e.Graphics.DrawLine(pen, right, 0, right, bottom);
            }
        }
    }
}
