using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CellMouseDown and CellMouseUp: the cell under the mouse and the button.
	/// </summary>
	public class iGCellMouseDownUpEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;
		private MouseButtons fButton;
		private Point fMousePos;

		internal iGCellMouseDownUpEventArgs(int rowIndex, int colIndex, MouseButtons button, Point mousePos)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
			fButton = button;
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

		/// <summary> The mouse button that was pressed or released. </summary>
		public MouseButtons Button
		{
			get { return fButton; }
		}

		/// <summary> The mouse position in the client coordinates of the grid. </summary>
		public Point MousePos
		{
			get { return fMousePos; }
		}
	}
}
