/*
 * Register-server wizard pages numbered from zero, ending in separate Success and Fail pages.
 */
namespace TalreRix.GuiTool.Wizards.RegisterSqlServer
{
    enum WizardPage
    {
        SelectSqlServer = 0,
        InstallSpSet = 1,
        RunAgent = 2,
        GrantSaPermissions = 3,
        Success = 4,
        Fail = 5
    }
}
