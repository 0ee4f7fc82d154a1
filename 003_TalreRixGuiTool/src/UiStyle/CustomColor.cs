using System.Drawing;
using System.Drawing.Drawing2D;

namespace TalreRix.GuiTool.UiStyle
{
    /// <summary>
    /// The colours of the dashboard, shared by its panels and grids.
    /// </summary>
    public static class CustomColor
    {
        public static readonly Color DashBordBackgroundColor = Color.FromArgb(247, 247, 247);
        public static readonly Color DashBordHeaderBeginColor = Color.FromArgb(236, 240, 246);
        public static readonly Color DashBordHeaderEndColor = Color.FromArgb(176, 190, 212);

        /// <summary>
        /// A vertical light-to-dark brush as tall as a grid header; the caller keeps and disposes it.
        /// </summary>
        public static LinearGradientBrush CreateGradientBrushForGridHeader(int headerHeight)
        {
            return new LinearGradientBrush(new Rectangle(0, 0, 1, headerHeight < 1 ? 1 : headerHeight),
                Color.White, DashBordHeaderBeginColor, LinearGradientMode.Vertical);
        }
    }
}
