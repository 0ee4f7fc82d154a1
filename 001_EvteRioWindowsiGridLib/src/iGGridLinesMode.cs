namespace EvteRio.Windows.iGridLib
{
	/// <summary> Which grid lines are drawn between the cells. </summary>
	public enum iGGridLinesMode
	{
		Both,
		Horizontal,
		Vertical,
		None
	}
}
