using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CurCellChangeRequest: the cell that is about to become current. Setting DoDefault to false keeps the current cell.
	/// </summary>
	public class iGCurCellChangeRequestEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;
		private bool fDoDefault;

		internal iGCurCellChangeRequestEventArgs(int rowIndex, int colIndex)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
			fDoDefault = true;
		}

		/// <summary> The row index of the requested current cell. </summary>
		public int RowIndex
		{
			get { return fRowIndex; }
		}

		/// <summary> The column index of the requested current cell. </summary>
		public int ColIndex
		{
			get { return fColIndex; }
		}

		/// <summary> Whether the current cell is changed; true unless a handler sets it to false. </summary>
		public bool DoDefault
		{
			get { return fDoDefault; }
			set { fDoDefault = value; }
		}
	}
}
