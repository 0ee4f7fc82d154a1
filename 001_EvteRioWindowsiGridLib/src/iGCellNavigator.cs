namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The position of a cell as a row and a column index; Empty (both -1) stands for no cell.
	/// </summary>
	internal struct iGCellNavigator
	{
		public static readonly iGCellNavigator Empty = new iGCellNavigator(-1, -1);

		private readonly int fRowIndex;
		private readonly int fColIndex;

		public iGCellNavigator(int rowIndex, int colIndex)
		{
			fRowIndex = rowIndex;
			fColIndex = colIndex;
		}

		public int RowIndex
		{
			get { return fRowIndex; }
		}

		public int ColIndex
		{
			get { return fColIndex; }
		}

		public bool IsEmpty
		{
			get { return fRowIndex < 0 || fColIndex < 0; }
		}
	}
}
