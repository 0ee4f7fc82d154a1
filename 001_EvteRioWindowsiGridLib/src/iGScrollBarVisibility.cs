namespace EvteRio.Windows.iGridLib
{
	/// <summary> When a scroll bar is shown. </summary>
	public enum iGScrollBarVisibility
	{
		OnDemand,
		Always,
		Hide
	}
}
