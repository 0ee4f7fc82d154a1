using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when the grid asks for the text and image of a cell. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGCellDynamicContentsEventArgs : EventArgs
	{
	}
}
