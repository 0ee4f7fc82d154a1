/*
 * Gives the three restore options tabs fixed indexes, zero to two.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog
{
    enum TabPages
    {
        SelectDb = 0,
        BasicOptions = 1,
        AdancedOptions = 2
    }
}
