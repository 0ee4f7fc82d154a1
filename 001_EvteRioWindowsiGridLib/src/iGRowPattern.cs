namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// A row to add with Rows.AddRange, and the grid's DefaultRow. All rows of a grid are as high
	/// as its DefaultRow.
	/// </summary>
	public class iGRowPattern
	{
		private iGrid fGrid;
		private int fHeight = 18;

		public iGRowPattern()
		{
		}

		internal iGRowPattern(iGrid grid)
		{
			fGrid = grid;
		}

		public int Height
		{
			get { return fHeight; }
			set
			{
				if(value < 1 || value == fHeight)
					return;
				fHeight = value;
				if(fGrid != null)
					fGrid.OnLayoutChanged();
			}
		}
	}
}
