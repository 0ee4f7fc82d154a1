namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The settings of a column: the designer code fills patterns and adds them with
	/// Cols.AddRange, and each iGCol keeps its own.
	/// </summary>
	public class iGColPattern
	{
		private string fKey;
		private string fText = string.Empty;
		private int fWidth = 60;
		private int fMinWidth;
		private int fMaxWidth;
		private bool fVisible = true;
		private bool fAllowSizing = true;
		private bool fAllowMoving = true;
		private bool fAllowGrouping = true;
		private iGCellStyle fCellStyle;
		private iGColHdrStyle fColHdrStyle;
		private iGSortOrder fSortOrder = iGSortOrder.None;
		private iGSortType fSortType = iGSortType.Auto;

		/// <summary> The name the column is found by in Cols[key] and row.Cells[key]. </summary>
		public string Key
		{
			get { return fKey; }
			set { fKey = value; }
		}

		/// <summary> The text of the column header. </summary>
		public string Text
		{
			get { return fText; }
			set { fText = value == null ? string.Empty : value; }
		}

		public int Width
		{
			get { return fWidth; }
			set { fWidth = value; }
		}

		/// <summary> The least width; 0 is no limit. </summary>
		public int MinWidth
		{
			get { return fMinWidth; }
			set { fMinWidth = value; }
		}

		/// <summary> The greatest width; 0 is no limit. </summary>
		public int MaxWidth
		{
			get { return fMaxWidth; }
			set { fMaxWidth = value; }
		}

		public bool Visible
		{
			get { return fVisible; }
			set { fVisible = value; }
		}

		/// <summary> Whether the user can drag the header's right edge, and DoAutoResizeCols may change the width. </summary>
		public bool AllowSizing
		{
			get { return fAllowSizing; }
			set { fAllowSizing = value; }
		}

		/// <summary> Kept for the designer code: columns are never moved in this grid. </summary>
		public bool AllowMoving
		{
			get { return fAllowMoving; }
			set { fAllowMoving = value; }
		}

		/// <summary> Kept for the designer code: rows are never grouped in this grid. </summary>
		public bool AllowGrouping
		{
			get { return fAllowGrouping; }
			set { fAllowGrouping = value; }
		}

		public iGCellStyle CellStyle
		{
			get { return fCellStyle; }
			set { fCellStyle = value; }
		}

		public iGColHdrStyle ColHdrStyle
		{
			get { return fColHdrStyle; }
			set { fColHdrStyle = value; }
		}

		/// <summary> The order the rows are in by this column; Sort applies it. </summary>
		public iGSortOrder SortOrder
		{
			get { return fSortOrder; }
			set { fSortOrder = value; }
		}

		/// <summary> What the rows are compared by; None keeps a header click from sorting by this column. </summary>
		public iGSortType SortType
		{
			get { return fSortType; }
			set { fSortType = value; }
		}

		internal iGColPattern Clone()
		{
			return (iGColPattern)MemberwiseClone();
		}
	}
}
