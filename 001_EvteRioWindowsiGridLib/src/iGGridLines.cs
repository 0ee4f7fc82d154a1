using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvteRio.Windows.iGridLib
{
	/// <summary>
	/// The lines between the cells (iGrid.GridLines): the lines between rows and between columns
	/// as Mode says, and the lines after the last column and under the last row.
	/// </summary>
	public class iGGridLines
	{
		private readonly iGrid fGrid;
		private iGGridLinesMode fMode = iGGridLinesMode.Both;
		private iGPenStyle fVerticalLastCol = new iGPenStyle(SystemColors.ControlDark, 1, DashStyle.Solid);
		private iGPenStyle fHorizontalLastRow = new iGPenStyle(SystemColors.ControlDark, 1, DashStyle.Solid);
		internal readonly iGPenStyle Horizontal = new iGPenStyle(SystemColors.Control, 1, DashStyle.Solid);
		internal readonly iGPenStyle Vertical = new iGPenStyle(SystemColors.Control, 1, DashStyle.Solid);

		internal iGGridLines(iGrid grid)
		{
			fGrid = grid;
		}

		public iGGridLinesMode Mode
		{
			get { return fMode; }
			set
			{
				fMode = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		public iGPenStyle VerticalLastCol
		{
			get { return fVerticalLastCol; }
			set
			{
				fVerticalLastCol = value;
				fGrid.InvalidateIfRedraw();
			}
		}

		public iGPenStyle HorizontalLastRow
		{
			get { return fHorizontalLastRow; }
			set
			{
				fHorizontalLastRow = value;
				fGrid.InvalidateIfRedraw();
			}
		}
	}
}
