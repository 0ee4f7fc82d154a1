namespace EvteRio.Windows.iGridLib
{
	/// <summary> The order of the rows by a column. </summary>
	public enum iGSortOrder
	{
		None,
		Ascending,
		Descending
	}
}
