namespace EvteRio.Windows.iGridLib
{
	/// <summary> The cells of the grid by row and column index (iGrid.Cells). </summary>
	public class iGCellCollection
	{
		private readonly iGrid fGrid;

		internal iGCellCollection(iGrid grid)
		{
			fGrid = grid;
		}

		public iGCell this[int rowIndex, int colIndex]
		{
			get
			{
				fGrid.CheckRowIndex(rowIndex);
				fGrid.CheckColIndex(colIndex);
				return new iGCell(fGrid, rowIndex, colIndex);
			}
		}
	}
}
