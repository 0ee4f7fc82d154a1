/*
 * Schedule-restore wizard pages numbered zero to nine, with one source page for each kind: folder,
 * FTP or SQL cloud.
 */
namespace TalreRix.GuiTool.Wizards.ScheduleRestore
{
    public enum WizardPage
    {
        Scenario = 0,

        RevisionSourceType = 1,

        SourceTypeFolder = 2,
        SourceTypeFtp = 3,
        SourceTypeSqlCloud = 4,

        BackupTypes = 5,
        TargetSqlServer = 6,
        RestoreSettings = 7,
        PostActions = 8,
        Summary = 9
    }
}
