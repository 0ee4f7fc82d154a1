/*
 * Check state with a third value for a partly checked item.
 */
namespace TalreRix.GuiTool.UserControls
{
	public enum CheckedTriState
	{
		NotChecked,
		Checked,
		PartiallyChecked
	}
}
