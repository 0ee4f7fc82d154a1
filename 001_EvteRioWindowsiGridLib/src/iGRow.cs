namespace EvteRio.Windows.iGridLib
{
	/// <summary> A view of one row of the grid by its index. </summary>
	public class iGRow
	{
		private readonly iGrid fGrid;
		private readonly int fIndex;

		internal iGRow(iGrid grid, int index)
		{
			fGrid = grid;
			fIndex = index;
		}

		public int Index
		{
			get { return fIndex; }
		}

		/// <summary> Any object the program keeps with the row; it moves with the row when rows are sorted. </summary>
		public object Tag
		{
			get { return fGrid.GetRowDataInternal(fIndex).Tag; }
			set { fGrid.GetRowDataInternal(fIndex).Tag = value; }
		}

		public iGRowCellCollection Cells
		{
			get { return new iGRowCellCollection(fGrid, fIndex); }
		}
	}
}
