namespace EvteRio.Windows.iGridLib
{
	/// <summary> How cells or rows can be selected. </summary>
	public enum iGSelectionMode
	{
		None,
		One,
		MultiExtended
	}
}
