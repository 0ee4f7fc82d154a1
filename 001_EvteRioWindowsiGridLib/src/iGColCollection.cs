using System.Collections;
using System.Collections.Generic;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> The columns of the grid (iGrid.Cols). </summary>
	public class iGColCollection : IEnumerable
	{
		private readonly iGrid fGrid;
		private readonly List<iGCol> fCols;

		internal iGColCollection(iGrid grid, List<iGCol> cols)
		{
			fGrid = grid;
			fCols = cols;
		}

		public int Count
		{
			get { return fCols.Count; }
		}

		public iGCol this[int index]
		{
			get { return fCols[index]; }
		}

		/// <summary> The column with the key; null when there is none. </summary>
		public iGCol this[string key]
		{
			get
			{
				int index = fGrid.GetColIndexByKey(key);
				return index < 0 ? null : fCols[index];
			}
		}

		/// <summary> Adds a column with the default settings at the end. </summary>
		public iGCol Add()
		{
			return Insert(fCols.Count);
		}

		public void AddRange(iGColPattern[] patterns)
		{
			foreach(iGColPattern pattern in patterns)
				fGrid.InsertCol(fCols.Count, pattern.Clone());
		}

		/// <summary> Inserts a column with the default settings at the index. </summary>
		public iGCol Insert(int index)
		{
			return fGrid.InsertCol(index, new iGColPattern());
		}

		public void RemoveAt(int index)
		{
			fGrid.RemoveCol(index);
		}

		public IEnumerator GetEnumerator()
		{
			// A copy, so that a loop over the columns may change them.
			return new List<iGCol>(fCols).GetEnumerator();
		}
	}
}
