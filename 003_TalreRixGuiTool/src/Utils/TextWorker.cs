using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Utils
{
	/// <summary>
	/// Shortens texts to a width.
	/// </summary>
	internal static class TextWorker
	{
		/// <summary>
		/// The path as it fits the width in the font, its middle replaced with "..." where it
		/// does not.
		/// </summary>
		public static string GetPathWithDots(Font font, string path, int width)
		{
			if (string.IsNullOrEmpty(path) || TextRenderer.MeasureText(path, font).Width <= width)
				return path;
			for (int keep = path.Length - 1; keep > 0; keep--)
			{
				int head = keep / 2;
				string text = path.Substring(0, head) + "..." + path.Substring(path.Length - (keep - head));
				if (TextRenderer.MeasureText(text, font).Width <= width)
					return text;
			}
			return "...";
		}
	}
}
