using System.Collections;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> The cells of one row, by column index or column key (iGRow.Cells). </summary>
	public class iGRowCellCollection : IEnumerable
	{
		private readonly iGrid fGrid;
		private readonly int fRowIndex;

		internal iGRowCellCollection(iGrid grid, int rowIndex)
		{
			fGrid = grid;
			fRowIndex = rowIndex;
		}

		public iGCell this[int colIndex]
		{
			get { return fGrid.Cells[fRowIndex, colIndex]; }
		}

		public iGCell this[string colKey]
		{
			get { return fGrid.Cells[fRowIndex, fGrid.GetColIndexByKeyStrict(colKey)]; }
		}

		public IEnumerator GetEnumerator()
		{
			for(int i = 0; i < fGrid.Cols.Count; i++)
				yield return fGrid.Cells[fRowIndex, i];
		}
	}
}
