/*
 * Delete-server wizard pages, and whether deletion is done from the console or from the agent.
 */
namespace TalreRix.GuiTool.Wizards.DeleteSqlServer
{
    enum WizardPage
    {
        MakeChoise = 0,
        Result = 1
    }

    enum HowtoDeleteServer
    {
        Unknown = 0,
        FromConsole = 1,
        FromAgent = 2
    }
}
