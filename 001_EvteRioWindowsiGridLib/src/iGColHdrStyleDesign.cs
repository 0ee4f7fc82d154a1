namespace EvteRio.Windows.iGridLib
{
	/// <summary> A column header style that the form designer creates as a component of its own. </summary>
	public class iGColHdrStyleDesign : iGColHdrStyle
	{
		public iGColHdrStyleDesign() : base(true)
		{
		}
	}
}
