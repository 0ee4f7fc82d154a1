namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The row header at the left of the rows. The grid keeps it hidden: nothing the program uses
	/// shows it, so its width is never taken from the cells area.
	/// </summary>
	internal class iGRowHeader
	{
		public bool Visible;
		public int Width = 16;
	}
}
