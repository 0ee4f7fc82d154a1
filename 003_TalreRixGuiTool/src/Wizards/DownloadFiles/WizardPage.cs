/*
 * Three file download wizard pages, from destination server to destination folder.
 */
namespace TalreRix.GuiTool.Wizards.DownloadFiles
{
    public enum WizardPage
    {
        DestinationServer,
        FileSource,
        DestinationFolder
    }
}
