/*
 * Three-way flag; zero is NotSet, so default values mean unset, not False.
 */
namespace TalreRix.GuiTool.Engine
{
	public enum TriStateBool
	{
		NotSet       = 0,
		True         = 1,
		False        = 2
	}
}
