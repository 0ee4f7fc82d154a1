/*
 * Four upgrade wizard pages, from introduction through storage choice to finish.
 */
namespace TalreRix.GuiTool.Wizards.UpgradeToAzure
{
    enum WizardPage
    {
        Introduction = 0,
        StorageSelection = 1,
        Confirmation = 2,
        Finish = 3
    }
}
