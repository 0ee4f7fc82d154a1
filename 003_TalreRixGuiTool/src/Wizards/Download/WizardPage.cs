/*
 * The seven download wizard pages, numbered one to seven in declaration order.
 */
namespace TalreRix.GuiTool.Wizards.Download
{
    enum WizardPage
    {
        SelectDestinationServer = 1,
        SelectSourceType = 2,
        Login = 3,
        SelectRevision = 4,
        Destination = 5,
        PostActions = 6,
        Summary = 7,
    }
}
