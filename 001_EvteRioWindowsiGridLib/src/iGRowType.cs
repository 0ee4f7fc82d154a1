namespace EvteRio.Windows.iGridLib
{
	/// <summary> The kind of a row. </summary>
	public enum iGRowType
	{
		Normal,
		AutoGroupRow,
		ManualGroupRow
	}
}
