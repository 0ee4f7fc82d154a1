/*
 * Owner-drawn info icon: a filled circle with a bold white "i", plus a ToolTip the control owns
 * and shows on hover. The fill colour follows Enabled, so a change of Enabled repaints it, and the
 * tool tip is disposed with the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A small round "i" that shows its text as a tool tip.
    /// </summary>
    public class InfoIcon : Control
    {
        /// <summary>
        /// AutoPopDelay is in milliseconds, so the tip stays up for 30 seconds.
        /// </summary>
        private readonly ToolTip _ToolTip = new ToolTip { AutoPopDelay = 30000 };

        public InfoIcon()
        {
            // ResizeRedraw repaints the whole circle at the new size; double buffering avoids
            // flicker.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(19, 19);
        }

        public void SetTooltip(string text)
        {
            _ToolTip.SetToolTip(this, text);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The diameter is 3 less than the shorter side: the default 19 x 19 gives d = 16 and
            // the circle starts at (1, 1).
            int d = Math.Min(Width, Height) - 3;
            var circle = new Rectangle((Width - d) / 2, (Height - d) / 2, d, d);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (var brush = new SolidBrush(Enabled ? Color.SteelBlue : SystemColors.GrayText))
                e.Graphics.FillEllipse(brush, circle);
            using (var font = new Font("Tahoma", 8.25F, FontStyle.Bold))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString("i", font, Brushes.White, circle, format);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // OnPaint chooses the colour from Enabled, so the icon must repaint when it changes.
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // The ToolTip is not in a components container, so it is disposed here.
            if (disposing)
                _ToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
