using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when the mouse pointer enters or leaves a custom button of a scroll bar. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGScrollBarCustomButtonMouseEnterLeaveEventArgs : EventArgs
	{
	}
}
