using System;
using System.Drawing;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CustomDrawColHdrBackground: where to draw the background of a column header.
	/// </summary>
	public class iGCustomDrawColHdrEventArgs : EventArgs
	{
		private Graphics fGraphics;
		private Rectangle fBounds;
		private int fColIndex;

		internal iGCustomDrawColHdrEventArgs(Graphics graphics, Rectangle bounds, int colIndex)
		{
			fGraphics = graphics;
			fBounds = bounds;
			fColIndex = colIndex;
		}

		/// <summary> The surface to draw on. </summary>
		public Graphics Graphics
		{
			get { return fGraphics; }
		}

		/// <summary> The bounds of the column header. </summary>
		public Rectangle Bounds
		{
			get { return fBounds; }
		}

		/// <summary> The index of the column. </summary>
		public int ColIndex
		{
			get { return fColIndex; }
		}
	}
}
