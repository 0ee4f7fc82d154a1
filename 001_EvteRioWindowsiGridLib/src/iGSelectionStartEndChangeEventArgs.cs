using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when a selection with mouse pressed move starts or ends. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGSelectionStartEndChangeEventArgs : EventArgs
	{
	}
}
