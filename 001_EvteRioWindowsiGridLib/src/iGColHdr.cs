namespace EvteRio.Windows.iGridLib
{
	/// <summary> A view of one column header: the header row index and the column index. </summary>
	public class iGColHdr
	{
		private readonly iGrid fGrid;
		private readonly int fRowIndex;
		private readonly int fColIndex;

		internal iGColHdr(iGrid grid, int rowIndex, int colIndex)
		{
			fGrid = grid;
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
	}
}
