/*
 * Lists six agent option tabs, from Authentication through Advanced.
 */
namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    public enum AgentOptionTab
    {
        Authentication,
        Connection,
        Notifications,
        FileBackup,
        CloudStorage,
        Advanced
    }
}
