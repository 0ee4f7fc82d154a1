using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of ColHdrMouseLeave: the column whose header the mouse pointer left.
	/// </summary>
	public class iGColHdrMouseEnterLeaveEventArgs : EventArgs
	{
		private int fColIndex;

		internal iGColHdrMouseEnterLeaveEventArgs(int colIndex)
		{
			fColIndex = colIndex;
		}

		/// <summary> The index of the column. </summary>
		public int ColIndex
		{
			get { return fColIndex; }
		}
	}
}
