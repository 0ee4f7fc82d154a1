using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CellMouseEnter and CellMouseLeave: the cell the mouse pointer entered or left.
	/// </summary>
	public class iGCellMouseEnterLeaveEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;

		internal iGCellMouseEnterLeaveEventArgs(int rowIndex, int colIndex)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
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
	}
}
