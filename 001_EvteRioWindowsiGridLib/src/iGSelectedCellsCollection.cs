/*
 * Exposes the grid's list of selected cell positions as iGCell objects. Every read first calls the
 * grid's AdjustSelectedCellsCollection, and the list itself belongs to the grid.
 */
using System.Collections;
using System.Collections.Generic;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> The selected cells in row and column order (iGrid.SelectedCells). </summary>
	public class iGSelectedCellsCollection : IEnumerable
	{
		private readonly iGrid fGrid;
		private readonly List<iGCellNavigator> fCells;

		internal iGSelectedCellsCollection(iGrid grid, List<iGCellNavigator> cells)
		{
			fGrid = grid;
			// The list is kept by reference, so it stays the one the grid holds and changes with
			// it.
			fCells = cells;
		}

		public int Count
		{
			get
			{
				fGrid.AdjustSelectedCellsCollection();
				return fCells.Count;
			}
		}

		public iGCell this[int index]
		{
			get
			{
				fGrid.AdjustSelectedCellsCollection();
				return new iGCell(fGrid, fCells[index].RowIndex, fCells[index].ColIndex);
			}
		}

		/// <summary>
		/// This is an iterator, so AdjustSelectedCellsCollection runs on the first MoveNext rather
		/// than when GetEnumerator is called. The loop walks a ToArray snapshot, so changes to the
		/// list during the loop do not break it.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			fGrid.AdjustSelectedCellsCollection();
			foreach(iGCellNavigator cell in fCells.ToArray())
				yield return new iGCell(fGrid, cell.RowIndex, cell.ColIndex);
		}
	}
}
