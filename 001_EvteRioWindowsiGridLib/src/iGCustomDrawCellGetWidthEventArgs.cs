using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of the event that occurs when the grid asks for the width of a custom draw cell. The grid declares the event
	/// but has no such feature, so it never raises it.
	/// </summary>
	public class iGCustomDrawCellGetWidthEventArgs : EventArgs
	{
	}
}
