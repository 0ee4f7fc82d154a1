/*
 * Draws a bordered panel whose top strip is painted by hand: a vertical gradient, an optional
 * icon, a plain text followed by a bold second text, and, with ShowButton, a small box that
 * toggles Collapsed. Every appearance property only stores its value and calls Invalidate, so all
 * drawing happens in OnPaint from the current fields. Collapsing shrinks the panel itself and
 * keeps the earlier height in _ExpandedHeight. A click inside ButtonBounds is the only input here
 * that toggles it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A panel with a gradient header strip (icon, text and a bold second text) and a border.
    /// With ShowButton, a button at the header's right collapses the panel to its header.
    /// </summary>
    public class PanelEx : Panel
    {
        /// <summary>
        /// Side of the square collapse button in pixels; OnPaint also uses it to keep the header
        /// text clear of the button.
        /// </summary>
        private const int BUTTON_SIZE = 12;

        private Color _HeaderBeginColor = SystemColors.Control;
        private Color _HeaderEndColor = SystemColors.ControlDark;
        private Color _HeaderForeColor = SystemColors.WindowText;
        private Color _BorderColor = SystemColors.ControlDarkDark;
        private Color _IconTransparentColor = Color.White;
        private int _BorderWidth = 1;
        private int _HeaderHeight = 22;
        private string _HeaderText = string.Empty;
        private string _HeaderText2 = string.Empty;
        private Image _Icon;
        private bool _ShowButton;
        private bool _Collapsed;
        /// <summary>
        /// Set only at the moment of collapsing and 0 before the first collapse; expanding restores
        /// it only when it is above 0.
        /// </summary>
        private int _ExpandedHeight;

        public PanelEx()
        {
            // ResizeRedraw repaints everything on resize, which the gradient, the right-hand
            // button and the border need because they depend on Width and Height.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Color HeaderBeginColor { get { return _HeaderBeginColor; } set { _HeaderBeginColor = value; Invalidate(); } }
        public Color HeaderEndColor { get { return _HeaderEndColor; } set { _HeaderEndColor = value; Invalidate(); } }
        public Color HeaderForeColor { get { return _HeaderForeColor; } set { _HeaderForeColor = value; Invalidate(); } }
        public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; Invalidate(); } }
        public Color IconTransparentColor { get { return _IconTransparentColor; } set { _IconTransparentColor = value; Invalidate(); } }
        public int BorderWidth { get { return _BorderWidth; } set { _BorderWidth = value; Invalidate(); } }
        public int HeaderHeight { get { return _HeaderHeight; } set { _HeaderHeight = value; Invalidate(); } }
        public string HeaderText { get { return _HeaderText; } set { _HeaderText = value ?? string.Empty; Invalidate(); } }
        public string HeaderText2 { get { return _HeaderText2; } set { _HeaderText2 = value ?? string.Empty; Invalidate(); } }
        public Image Icon { get { return _Icon; } set { _Icon = value; Invalidate(); } }
        public bool ShowButton { get { return _ShowButton; } set { _ShowButton = value; Invalidate(); } }

        /// <summary>
        /// A collapsed panel is as high as its header; expanding gives back the height it had.
        /// </summary>
        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return _Collapsed; }
            set
            {
                if (_Collapsed == value) return;
                _Collapsed = value;
                if (_Collapsed)
                {
                    // Saved before Height changes. With the defaults the collapsed panel is 22 + 1
                    // = 23 pixels high, so the bottom border line falls on the row just under the
                    // header.
                    _ExpandedHeight = Height;
                    Height = _HeaderHeight + _BorderWidth;
                }
                else if (_ExpandedHeight > 0)
                    Height = _ExpandedHeight;
                Invalidate();
            }
        }

        private Rectangle ButtonBounds
        {
            // A 12-pixel square 6 pixels from the right edge, centred in the header: for Width 200
            // and HeaderHeight 22 it sits at (182, 5).
            get { return new Rectangle(Width - BUTTON_SIZE - 6, (_HeaderHeight - BUTTON_SIZE) / 2, BUTTON_SIZE, BUTTON_SIZE); }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_ShowButton && ButtonBounds.Contains(e.Location))
                Collapsed = !Collapsed;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var header = new Rectangle(0, 0, Width, _HeaderHeight);
            // A gradient brush cannot be built over an empty rectangle, so a header of zero width
            // or height is left unpainted.
            if (header.Width > 0 && header.Height > 0)
                using (var brush = new LinearGradientBrush(header, _HeaderBeginColor, _HeaderEndColor, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, header);

            int x = 4;
            if (_Icon != null)
            {
                var bitmap = _Icon as Bitmap;
                // MakeTransparent works on the bitmap itself, so pixels of IconTransparentColor in
                // the assigned Icon become transparent; images that are not a Bitmap are drawn as
                // they are.
                if (bitmap != null) bitmap.MakeTransparent(_IconTransparentColor);
                // Centred vertically, but an icon taller than the header is pinned to the top
                // edge.
                int y = Math.Max(0, (_HeaderHeight - _Icon.Height) / 2);
                g.DrawImage(_Icon, x, y, _Icon.Width, _Icon.Height);
                x += _Icon.Width + 4;
            }

            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis;
            // Keeps 22 pixels free on the right for the button, or 4 without it: for Width 200 and
            // a 16-pixel icon, x is 24 and the width is 200 - 24 - 22 = 154.
            var textBounds = new Rectangle(x, 0, Math.Max(0, Width - x - (_ShowButton ? BUTTON_SIZE + 10 : 4)), _HeaderHeight);
            TextRenderer.DrawText(g, _HeaderText, Font, textBounds, _HeaderForeColor, flags);
            if (_HeaderText2.Length > 0)
            {
                // Measuring drops trailing spaces, so those of the first text are added by hand.
                string text1 = _HeaderText.TrimEnd();
                // Width of one space in this font, taken as the difference between the widths of
                // "a a" and "aa".
                int spaceWidth = TextRenderer.MeasureText(g, "a a", Font, Size.Empty, flags).Width - TextRenderer.MeasureText(g, "aa", Font, Size.Empty, flags).Width;
                // Example: HeaderText "Server: " is measured as "Server:" plus one spaceWidth, so
                // HeaderText2 starts right after that space.
                int width1 = (text1.Length > 0 ? TextRenderer.MeasureText(g, text1, Font, Size.Empty, flags).Width : 0)
                    + (_HeaderText.Length - text1.Length) * spaceWidth;
                using (var bold = new Font(Font, FontStyle.Bold))
                {
                    // Shares the first text's right limit, so the bold text is cut with an
                    // ellipsis before the button area.
                    var bounds2 = new Rectangle(textBounds.X + width1, 0, Math.Max(0, textBounds.Width - width1), _HeaderHeight);
                    TextRenderer.DrawText(g, _HeaderText2, bold, bounds2, _HeaderForeColor, flags);
                }
            }

            if (_ShowButton)
            {
                var b = ButtonBounds;
                using (var pen = new Pen(_HeaderForeColor))
                {
                    g.DrawRectangle(pen, b);
                    // Minus sign inset 3 pixels in the box; the vertical stroke below turns it
                    // into a plus while collapsed.
                    g.DrawLine(pen, b.Left + 3, b.Top + b.Height / 2, b.Right - 3, b.Top + b.Height / 2);
                    if (_Collapsed)
                        g.DrawLine(pen, b.Left + b.Width / 2, b.Top + 3, b.Left + b.Width / 2, b.Bottom - 3);
                }
            }

            if (_BorderWidth > 0)
                using (var pen = new Pen(_BorderColor, _BorderWidth))
                {
                    // Inset keeps a wider border pen fully inside the panel instead of half of it
                    // being clipped at the edges.
                    pen.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
        }
    }
}
