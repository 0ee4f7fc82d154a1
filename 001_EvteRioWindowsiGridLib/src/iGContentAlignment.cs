namespace EvteRio.Windows.iGridLib
{
	/// <summary> Where the text or the image is placed in a cell or column header. </summary>
	public enum iGContentAlignment
	{
		NotSet = 0,
		TopLeft = 0x001,
		TopCenter = 0x002,
		TopRight = 0x004,
		MiddleLeft = 0x010,
		MiddleCenter = 0x020,
		MiddleRight = 0x040,
		BottomLeft = 0x100,
		BottomCenter = 0x200,
		BottomRight = 0x400
	}
}
