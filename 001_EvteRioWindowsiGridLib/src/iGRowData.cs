using System.Collections.Generic;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> What the grid holds for one row: its cells, in column index order. </summary>
	internal class iGRowData
	{
		public iGRowType Type = iGRowType.Normal;
		public object Tag;
		public bool Selected;
		public readonly List<iGCellData> Cells = new List<iGCellData>();

		public iGRowData(int colCount)
		{
			for(int i = 0; i < colCount; i++)
				Cells.Add(new iGCellData());
		}
	}
}
