namespace EvteRio.Windows.iGridLib
{
	/// <summary> Whether and how whole rows can be selected in cell mode. </summary>
	public enum iGRowSelectionInCellModeTypes
	{
		None,
		SingleRow,
		MultipleRows
	}
}
