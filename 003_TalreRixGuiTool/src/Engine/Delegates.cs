/*
 * Delegate types returning nothing, taking one bool argument or no arguments.
 */
namespace TalreRix.GuiTool.Engine
{
	public delegate void VoidBoolDel(bool value);

	public delegate void VoidDel();
}
