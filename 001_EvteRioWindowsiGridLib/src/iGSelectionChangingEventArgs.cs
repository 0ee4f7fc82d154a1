using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when the selection changes with mouse pressed move. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGSelectionChangingEventArgs : EventArgs
	{
	}
}
