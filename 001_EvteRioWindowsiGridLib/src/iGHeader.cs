namespace EvteRio.Windows.iGridLib
{
	/// <summary> The column header row of the grid (iGrid.Header). </summary>
	public class iGHeader
	{
		private readonly iGrid fGrid;
		private int fHeight = 20;
		private bool fVisible = true;
		private iGControlPaintAppearance fAppearance = iGControlPaintAppearance.Raised;
		private bool fHotTracking = true;
		private bool fUseXPStyles = true;

		internal iGHeader(iGrid grid)
		{
			fGrid = grid;
		}

		public int Height
		{
			get { return fHeight; }
			set
			{
				fHeight = value;
				fGrid.OnLayoutChanged();
			}
		}

		public bool Visible
		{
			get { return fVisible; }
			set
			{
				fVisible = value;
				fGrid.OnLayoutChanged();
			}
		}

		/// <summary> How the header cells are drawn when XP styles are not used. </summary>
		public iGControlPaintAppearance Appearance
		{
			get { return fAppearance; }
			set
			{
				fAppearance = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		/// <summary> Whether the header under the mouse pointer is drawn hot. </summary>
		public bool HotTracking
		{
			get { return fHotTracking; }
			set
			{
				fHotTracking = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		/// <summary> Whether the headers are drawn with the system's visual styles where it has them. </summary>
		public bool UseXPStyles
		{
			get { return fUseXPStyles; }
			set
			{
				fUseXPStyles = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		/// <summary> The height the header takes: 0 when it is hidden. </summary>
		internal int ShownHeight
		{
			get { return fVisible ? fHeight : 0; }
		}
	}
}
