namespace EvteRio.Windows.iGridLib
{
	/// <summary> A cell style that the form designer creates as a component of its own. </summary>
	public class iGCellStyleDesign : iGCellStyle
	{
		public iGCellStyleDesign() : base(true)
		{
		}
	}
}
