namespace EvteRio.Windows.iGridLib
{
	/// <summary> What a cell shows. </summary>
	public enum iGCellType
	{
		Text,
		Check
	}
}
