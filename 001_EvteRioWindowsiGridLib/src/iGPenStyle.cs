/*
 * Holds a mutable colour, width and dash style for a grid line. CreatePen turns these three values
 * into a drawing pen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> How a grid line is drawn; a width of 0 hides the line. </summary>
	public class iGPenStyle
	{
		private Color fColor;
		private int fWidth;
		private DashStyle fDashStyle;

		public iGPenStyle(Color color, int width, DashStyle dashStyle)
		{
			fColor = color;
			fWidth = width;
			fDashStyle = dashStyle;
		}

		public Color Color
		{
			get { return fColor; }
			set { fColor = value; }
		}

		public int Width
		{
			get { return fWidth; }
			set { fWidth = value; }
		}

		public DashStyle DashStyle
		{
			get { return fDashStyle; }
			set { fDashStyle = value; }
		}

		/// <summary>
		/// Every call builds a new Pen from the current values. Pen is IDisposable, so the caller
		/// owns it and must dispose it.
		/// </summary>
		internal Pen CreatePen()
		{
			Pen pen = new Pen(fColor, fWidth);
			pen.DashStyle = fDashStyle;
			return pen;
		}
	}
}
