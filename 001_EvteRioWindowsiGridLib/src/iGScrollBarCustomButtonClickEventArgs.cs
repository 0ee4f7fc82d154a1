using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when a custom button of a scroll bar is clicked. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGScrollBarCustomButtonClickEventArgs : EventArgs
	{
	}
}
