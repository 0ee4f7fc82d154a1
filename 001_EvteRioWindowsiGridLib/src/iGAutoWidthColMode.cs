namespace EvteRio.Windows.iGridLib
{
	/// <summary> What the width of an auto-sized column is fitted to. </summary>
	public enum iGAutoWidthColMode
	{
		Cells,
		HeaderAndCells
	}
}
