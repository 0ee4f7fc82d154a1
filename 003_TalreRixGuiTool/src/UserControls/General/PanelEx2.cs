/*
 * Paints a collapsible section header by hand: a +/- box, the bold Title and after it the grey
 * SubTitle, all centred in the top CollapsedHeight pixels. A left click in that strip flips
 * Collapsed, which only records the height, repaints and raises CollapseChanged. The panel never
 * resizes itself, so the handler of the event must set the new height from CollapsedHeight or
 * OriginalHeight.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A dashboard section frame: a title line (a +/- box, the bold Title and a grey SubTitle) above
    /// the content. Clicking the title line collapses the section to CollapsedHeight and back;
    /// the owner resizes itself on CollapseChanged.
    /// </summary>
    public class PanelEx2 : Panel
    {
        private const int BOX_SIZE = 9;

        private string _Title = string.Empty;
        private string _SubTitle = string.Empty;
        private bool _Collapsed;
        /// <summary>
        /// Height of the clickable title strip, the band in which the box and texts are centred,
        /// and the height an owner gives the collapsed panel.
        /// </summary>
        private int _CollapsedHeight = 25;
        private int _OriginalHeight;

        /// <summary>
        /// Raised after Collapsed and the saved height are updated, so handlers read the new state.
        /// </summary>
        public event EventHandler CollapseChanged;

        public PanelEx2()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public string Title { get { return _Title; } set { _Title = value ?? string.Empty; Invalidate(); } }
        public string SubTitle { get { return _SubTitle; } set { _SubTitle = value ?? string.Empty; Invalidate(); } }

        [DefaultValue(25)]
        public int CollapsedHeight { get { return _CollapsedHeight; } set { _CollapsedHeight = value; } }

        /// <summary>
        /// The height the panel had when it was last collapsed, so expanding can give it back.
        /// </summary>
        [Browsable(false)]
        public int OriginalHeight { get { return _OriginalHeight > 0 ? _OriginalHeight : Height; } }

        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return _Collapsed; }
            set
            {
                if (_Collapsed == value) return;
                // Saved before the event, since the handler may shrink the panel.
                if (value) _OriginalHeight = Height;
                _Collapsed = value;
                Invalidate();
                if (CollapseChanged != null)
                    CollapseChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Left button and top strip only: with CollapsedHeight 25, a click at Y 24 toggles and
            // one at Y 25 does not.
            if (e.Button == MouseButtons.Left && e.Y < _CollapsedHeight)
                Collapsed = !Collapsed;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            // With CollapsedHeight 25 the box is at (10, 8); DrawRectangle draws one pixel beyond
            // width and height, so the 8 passed here gives a 9-pixel square.
            var box = new Rectangle(10, (_CollapsedHeight - BOX_SIZE) / 2, BOX_SIZE - 1, BOX_SIZE - 1);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + box.Height / 2, box.Right - 2, box.Top + box.Height / 2);
            if (_Collapsed)
                g.DrawLine(SystemPens.ControlText, box.Left + box.Width / 2, box.Top + 2, box.Left + box.Width / 2, box.Bottom - 2);

            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            int x = box.Right + 6;
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                var bounds = new Rectangle(x, 0, Math.Max(0, Width - x), _CollapsedHeight);
                TextRenderer.DrawText(g, _Title, bold, bounds, ForeColor, flags);
                // SubTitle begins 6 pixels after the measured width of the bold Title, and only
                // SubTitle is cut with an ellipsis.
                x += TextRenderer.MeasureText(g, _Title, bold, Size.Empty, flags).Width + 6;
            }
            if (_SubTitle.Length > 0)
                TextRenderer.DrawText(g, _SubTitle, Font, new Rectangle(x, 0, Math.Max(0, Width - x), _CollapsedHeight),
                    SystemColors.GrayText, flags | TextFormatFlags.EndEllipsis);
        }
    }
}
