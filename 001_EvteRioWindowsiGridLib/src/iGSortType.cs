namespace EvteRio.Windows.iGridLib
{
	/// <summary> What rows are compared by when sorted by a column: None means the column does not sort. </summary>
	public enum iGSortType
	{
		Auto,
		ByValue,
		ByText,
		ByAuxValue,
		None
	}
}
