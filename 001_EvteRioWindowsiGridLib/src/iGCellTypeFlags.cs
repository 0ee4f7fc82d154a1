using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> Extra options of a cell type. </summary>
	[Flags]
	public enum iGCellTypeFlags
	{
		None = 0
	}
}
