using System;
using System.Drawing;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CellMouseMove: the cell under the mouse pointer, its bounds and the pointer position.
	/// </summary>
	public class iGCellMouseMoveEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;
		private Rectangle fBounds;
		private Point fMousePos;

		internal iGCellMouseMoveEventArgs(int rowIndex, int colIndex, Rectangle bounds, Point mousePos)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
			fBounds = bounds;
			fMousePos = mousePos;
		}

		/// <summary> The index of the row. </summary>
		public int RowIndex
		{
			get { return fRowIndex; }
		}

		/// <summary> The index of the column. </summary>
		public int ColIndex
		{
			get { return fColIndex; }
		}

		/// <summary> The bounds of the cell in the client coordinates of the grid. </summary>
		public Rectangle Bounds
		{
			get { return fBounds; }
		}

		/// <summary> The mouse position in the client coordinates of the grid. </summary>
		public Point MousePos
		{
			get { return fMousePos; }
		}
	}
}
