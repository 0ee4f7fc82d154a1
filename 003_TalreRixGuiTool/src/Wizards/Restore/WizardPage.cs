/*
 * Restore wizard pages; values are explicit, so Login is 3 and SelectLocalRevision is 4 despite
 * the order in which they are declared.
 */
namespace TalreRix.GuiTool.Wizards.Restore
{
    public enum WizardPage
    {
        SelectActor = 0,
        SelectDb = 1,
        SelectSourceType = 2,
        SelectLocalRevision = 4,
        Login = 3,
        SelectUploadedRevision = 5,
        DownloadDestination = 6,
        BasicRestoreOptions = 7,
        AdvancedRestoreOptions = 8,
        PostActions = 9,
        Summary = 10
    }
}
