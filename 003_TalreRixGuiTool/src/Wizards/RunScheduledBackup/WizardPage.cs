/*
 * Two pages for running a scheduled backup: database selection, then settings.
 */
namespace TalreRix.GuiTool.Wizards.RunScheduledBackup
{
    public enum WizardPage
    {
        SelectDatabases = 0,
        Settings = 1
    }
}
