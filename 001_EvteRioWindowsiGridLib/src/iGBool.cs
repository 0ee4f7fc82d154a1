namespace EvteRio.Windows.iGridLib
{
	/// <summary> A three-state flag of a style: a value that is not set is taken from the next level (cell, column, grid). </summary>
	public enum iGBool
	{
		True,
		False,
		NotSet
	}
}
