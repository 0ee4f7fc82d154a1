using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when a mouse button is pressed or released over a custom button of a scroll bar. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGScrollBarCustomButtonMouseDownUpEventArgs : EventArgs
	{
	}
}
