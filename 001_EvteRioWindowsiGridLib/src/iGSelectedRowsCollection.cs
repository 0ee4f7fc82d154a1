/*
 * Exposes the grid's list of selected row indexes as iGRow objects. Every read first calls the
 * grid's AdjustSelectedRowsCollection, and the list is held by reference.
 */
using System.Collections;
using System.Collections.Generic;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> The selected rows in row order (iGrid.SelectedRows). </summary>
	public class iGSelectedRowsCollection : IEnumerable
	{
		private readonly iGrid fGrid;
		private readonly List<int> fRows;

		internal iGSelectedRowsCollection(iGrid grid, List<int> rows)
		{
			fGrid = grid;
			fRows = rows;
		}

		public int Count
		{
			get
			{
				fGrid.AdjustSelectedRowsCollection();
				return fRows.Count;
			}
		}

		public iGRow this[int index]
		{
			get
			{
				fGrid.AdjustSelectedRowsCollection();
				return new iGRow(fGrid, fRows[index]);
			}
		}

		/// <summary>
		/// The adjustment runs on the first MoveNext. The loop walks a ToArray copy, so the grid
		/// can change fRows while a caller is still enumerating.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			fGrid.AdjustSelectedRowsCollection();
			foreach(int row in fRows.ToArray())
				yield return new iGRow(fGrid, row);
		}
	}
}
