using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> Which parts of a column header are drawn by the CustomDraw events. </summary>
	[Flags]
	public enum iGCustomDrawFlags
	{
		None = 0,
		Background = 1
	}
}
