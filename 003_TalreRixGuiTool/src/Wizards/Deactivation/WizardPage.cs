/*
 * The two deactivation wizard pages, Prepare then Result, numbered from one.
 */
namespace TalreRix.GuiTool.Wizards.Deactivation
{
    enum WizardPage
    {
        Prepare = 1,
        Result = 2
    }
}
