/*
 * Status placement choices; default(DisplayStatusAs) is Informer, not None, because None is
 * numbered 3.
 */
namespace TalreRix.GuiTool.Engine
{
	internal enum DisplayStatusAs
	{
		Informer,
		Summary,
		InCenter,
		None
	}
}
