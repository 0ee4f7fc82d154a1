using System;
using System.Drawing;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CellClick and CellDoubleClick: the cell under the mouse.
	/// </summary>
	public class iGCellClickEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;
		private Point fMousePos;

		internal iGCellClickEventArgs(int rowIndex, int colIndex, Point mousePos)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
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

		/// <summary> The mouse position in the client coordinates of the grid. </summary>
		public Point MousePos
		{
			get { return fMousePos; }
		}
	}
}
