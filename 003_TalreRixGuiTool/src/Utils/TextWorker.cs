using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Texts fitted to the room a control has for them.
    /// </summary>
    internal static class TextWorker
    {
        /// <summary>
        /// The path as it is when it fits into width pixels, else with "..." in place of its middle.
        /// </summary>
        public static string GetPathWithDots(Font font, string path, int width)
        {
            if (string.IsNullOrEmpty(path) || TextRenderer.MeasureText(path, font).Width <= width)
                return path;
            // Characters go from the middle until the rest, joined by "...", fits.
            for (int cut = 1; cut < path.Length; cut++)
            {
                int keep = path.Length - cut;
                string text = path.Substring(0, keep / 2) + "..." + path.Substring(path.Length - (keep - keep / 2));
                if (TextRenderer.MeasureText(text, font).Width <= width)
                    return text;
            }
            return "...";
        }
    }
}
