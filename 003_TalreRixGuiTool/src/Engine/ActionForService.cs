/*
 * Service commands; implicitly numbered, so Start is 0 and Stop 1.
 */
namespace TalreRix.GuiTool.Engine
{
	internal enum ActionForService
	{
		Start,
		Stop
	}
}
