using System.Collections;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> The rows of the grid (iGrid.Rows). </summary>
	public class iGRowCollection : IEnumerable
	{
		private readonly iGrid fGrid;

		internal iGRowCollection(iGrid grid)
		{
			fGrid = grid;
		}

		public int Count
		{
			get { return fGrid.RowCount; }
		}

		public iGRow this[int index]
		{
			get
			{
				fGrid.CheckRowIndex(index);
				return new iGRow(fGrid, index);
			}
		}

		/// <summary> Adds an empty row at the end. </summary>
		public iGRow Add()
		{
			return new iGRow(fGrid, fGrid.AddRow());
		}

		/// <summary>
		/// Adds a row for each row pattern, with the values of the cell patterns. The cell
		/// patterns come row by row, each row's group one longer than there are columns: the first
		/// pattern of a group is for the row's own text cell, which this grid does not have.
		/// </summary>
		public void AddRange(iGRowPattern[] rowPatterns, iGCellPattern[] cellPatterns)
		{
			int groupLength = rowPatterns.Length == 0 ? 0 : cellPatterns.Length / rowPatterns.Length;
			int skip = groupLength - fGrid.Cols.Count;
			for(int i = 0; i < rowPatterns.Length; i++)
			{
				int rowIndex = fGrid.AddRow();
				for(int j = skip; j < groupLength; j++)
					fGrid.Cells[rowIndex, j - skip].Value = cellPatterns[i * groupLength + j].Value;
			}
		}

		/// <summary> Removes all rows; the current cell, the selection and the scroll position go with them. </summary>
		public void Clear()
		{
			fGrid.ClearRows();
		}

		public IEnumerator GetEnumerator()
		{
			for(int i = 0; i < fGrid.RowCount; i++)
				yield return new iGRow(fGrid, i);
		}
	}
}
