using System;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The data of CurRowChangeRequest: the row that is about to become current. Setting DoDefault to false keeps the current row.
	/// </summary>
	public class iGCurRowChangeRequestEventArgs : EventArgs
	{
		private int fRowIndex;
		private bool fDoDefault;

		internal iGCurRowChangeRequestEventArgs(int rowIndex)
		{
			fRowIndex = rowIndex;
			fDoDefault = true;
		}

		/// <summary> The index of the requested current row. </summary>
		public int RowIndex
		{
			get { return fRowIndex; }
		}

		/// <summary> Whether the current row is changed; true unless a handler sets it to false. </summary>
		public bool DoDefault
		{
			get { return fDoDefault; }
			set { fDoDefault = value; }
		}
	}
}
