namespace EvteRio.Windows.iGridLib
{
	/// <summary> The look of a column header. </summary>
	public class iGColHdrStyle
	{
		private iGContentAlignment fTextAlign = iGContentAlignment.NotSet;
		private iGCustomDrawFlags fCustomDrawFlags = iGCustomDrawFlags.None;

		/// <summary>
		/// The designer code of the forms creates every style with true. A new style has no value
		/// set either way.
		/// </summary>
		public iGColHdrStyle(bool empty)
		{
		}

		public iGContentAlignment TextAlign
		{
			get { return fTextAlign; }
			set { fTextAlign = value; }
		}

		/// <summary> With Background, the grid raises CustomDrawColHdrBackground instead of drawing the background itself. </summary>
		public iGCustomDrawFlags CustomDrawFlags
		{
			get { return fCustomDrawFlags; }
			set { fCustomDrawFlags = value; }
		}
	}
}
