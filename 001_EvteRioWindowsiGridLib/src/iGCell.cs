using System.Drawing;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> A view of one cell of the grid by its row and column index. </summary>
	public class iGCell
	{
		private readonly iGrid fGrid;
		private readonly int fRowIndex;
		private readonly int fColIndex;

		internal iGCell(iGrid grid, int rowIndex, int colIndex)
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

		private iGCellData Data
		{
			get { return fGrid.GetCellDataInternal(fRowIndex, fColIndex); }
		}

		/// <summary> The value the cell shows as text, or as a check box in a check column. </summary>
		public object Value
		{
			get { return Data.Value; }
			set
			{
				Data.Value = value;
				fGrid.InvalidateCellIfRedraw(fRowIndex, fColIndex);
			}
		}

		/// <summary> A second value kept with the cell; columns with SortType ByAuxValue sort by it. </summary>
		public object AuxValue
		{
			get { return Data.AuxValue; }
			set { Data.AuxValue = value; }
		}

		/// <summary> The index of the image in the grid's ImageList; -1 is no image. </summary>
		public int ImageIndex
		{
			get { return Data.ImageIndex; }
			set
			{
				Data.ImageIndex = value;
				fGrid.InvalidateCellIfRedraw(fRowIndex, fColIndex);
			}
		}

		/// <summary> The text color; Empty takes the grid's ForeColor. </summary>
		public Color ForeColor
		{
			get { return Data.ForeColor; }
			set
			{
				Data.ForeColor = value;
				fGrid.InvalidateCellIfRedraw(fRowIndex, fColIndex);
			}
		}

		/// <summary> The font of the text; null takes the grid's Font. </summary>
		public Font Font
		{
			get { return Data.Font == null ? fGrid.Font : Data.Font; }
			set
			{
				Data.Font = value;
				fGrid.InvalidateCellIfRedraw(fRowIndex, fColIndex);
			}
		}

		/// <summary> False greys the cell out and keeps its check box from being toggled. </summary>
		public iGBool Enabled
		{
			get { return Data.Enabled; }
			set
			{
				Data.Enabled = value;
				fGrid.InvalidateCellIfRedraw(fRowIndex, fColIndex);
			}
		}

		/// <summary> Whether the cell is selected; in row mode a cell is selected with its row. </summary>
		public bool Selected
		{
			get { return fGrid.IsCellSelected(fRowIndex, fColIndex); }
			set { fGrid.SetCellSelected(fRowIndex, fColIndex, value); }
		}
	}
}
