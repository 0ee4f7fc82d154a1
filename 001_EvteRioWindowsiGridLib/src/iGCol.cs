namespace EvteRio.Windows.iGridLib
{
	/// <summary> A column of the grid; Cols returns the same object for a column until it is removed. </summary>
	public class iGCol
	{
		private readonly iGrid fGrid;
		private readonly iGColPattern fPattern;

		internal iGCol(iGrid grid, iGColPattern pattern)
		{
			fGrid = grid;
			fPattern = pattern;
			// Each column gets styles of its own so that setting col.CellStyle.ReadOnly reaches
			// only this column when the pattern named none.
			if(fPattern.CellStyle == null)
				fPattern.CellStyle = new iGCellStyle(true);
			if(fPattern.ColHdrStyle == null)
				fPattern.ColHdrStyle = new iGColHdrStyle(true);
		}

		internal int Index
		{
			get { return fGrid.GetColIndex(this); }
		}

		/// <summary> The column's left edge in the grid's client area, after scrolling. </summary>
		public int X
		{
			get { return fGrid.GetColLeft(Index); }
		}

		public string Key
		{
			get { return fPattern.Key; }
			set { fPattern.Key = value; }
		}

		public string Text
		{
			get { return fPattern.Text; }
			set
			{
				fPattern.Text = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		/// <summary> The width, kept between MinWidth and MaxWidth. </summary>
		public int Width
		{
			get { return fPattern.Width; }
			set
			{
				int width = ClampWidth(value);
				if(width == fPattern.Width)
					return;
				fPattern.Width = width;
				fGrid.OnLayoutChanged();
			}
		}

		public int MinWidth
		{
			get { return fPattern.MinWidth; }
			set
			{
				fPattern.MinWidth = value;
				Width = Width;
			}
		}

		public int MaxWidth
		{
			get { return fPattern.MaxWidth; }
			set
			{
				fPattern.MaxWidth = value;
				Width = Width;
			}
		}

		public bool Visible
		{
			get { return fPattern.Visible; }
			set
			{
				if(value == fPattern.Visible)
					return;
				fPattern.Visible = value;
				fGrid.OnLayoutChanged();
			}
		}

		internal bool AllowSizing
		{
			get { return fPattern.AllowSizing; }
		}

		public iGCellStyle CellStyle
		{
			get { return fPattern.CellStyle; }
		}

		public iGColHdrStyle ColHdrStyle
		{
			get { return fPattern.ColHdrStyle; }
		}

		internal iGSortOrder SortOrder
		{
			get { return fPattern.SortOrder; }
			set
			{
				fPattern.SortOrder = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		internal iGSortType SortType
		{
			get { return fPattern.SortType; }
		}

		/// <summary>
		/// Sets the width that shows the column's cells without clipping, and its header text too
		/// when the grid's AutoWidthColMode is HeaderAndCells.
		/// </summary>
		public void AutoWidth()
		{
			Width = fGrid.GetColContentWidth(Index);
		}

		internal int ClampWidth(int width)
		{
			if(fPattern.MaxWidth > 0 && width > fPattern.MaxWidth)
				width = fPattern.MaxWidth;
			if(width < fPattern.MinWidth)
				width = fPattern.MinWidth;
			return width < 0 ? 0 : width;
		}
	}
}
