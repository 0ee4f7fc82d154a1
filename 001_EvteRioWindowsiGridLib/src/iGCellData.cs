using System.Drawing;

namespace EvteRio.Windows.iGridLib
{
	/// <summary> What the grid holds for one cell; iGCell is the public view of it. </summary>
	internal class iGCellData
	{
		public object Value;
		public object AuxValue;
		public int ImageIndex = -1;
		public Color ForeColor = Color.Empty;
		public Font Font;
		public iGBool Enabled = iGBool.NotSet;
		public bool Selected;
	}
}
