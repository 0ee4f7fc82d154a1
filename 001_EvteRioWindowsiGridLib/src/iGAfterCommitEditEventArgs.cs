using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of AfterCommitEdit: the cell whose new value has been stored.
	/// </summary>
	public class iGAfterCommitEditEventArgs : EventArgs
	{
		private int fRowIndex;
		private int fColIndex;

		internal iGAfterCommitEditEventArgs(int rowIndex, int colIndex)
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
