namespace EvteRio.Windows.iGridLib
{
	/// <summary> How the column headers are drawn. </summary>
	public enum iGControlPaintAppearance
	{
		Raised,
		Flat,
		StyleFlat
	}
}
