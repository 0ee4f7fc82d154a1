namespace EvteRio.Windows.iGridLib
{
	/// <summary> The value of one cell of a row added with Rows.AddRange. </summary>
	public class iGCellPattern
	{
		private object fValue;

		public object Value
		{
			get { return fValue; }
			set { fValue = value; }
		}
	}
}
