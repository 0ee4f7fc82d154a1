/*
 * Colour schemes for wizards: normal, white, or white with a navy header.
 */
namespace TalreRix.GuiTool.Wizards
{
	public enum WizardColorSchema
	{
		Normal,
		White,
        WhiteWithNavyHeader
	}
}
