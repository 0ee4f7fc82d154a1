namespace EvteRio.Windows.iGridLib
{
	/// <summary> The border drawn around the grid. </summary>
	public enum iGBorderStyle
	{
		None,
		Flat,
		Simple,
		Sunken,
		Standard,
		System
	}
}
