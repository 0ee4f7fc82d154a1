/*
 * Three-valued flag whose default value is NotSet rather than False.
 */
namespace TalreRix.GuiTool.Wizards
{
	public enum NullableBool
	{
		NotSet,
		True,
		False
	}
}
