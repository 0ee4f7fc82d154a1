/*
 * Read-only view of what the restore options pages work on: connection and restoring settings,
 * target database, chosen revision and retrieval mode, whether the restored database exists, and
 * data folders; only RelocateFiles can be set.
 */
using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards
{
    public interface IRestoreOptionsData
    {
        ConnectionSettings ConnectionSettings { get; }
        RestoringSettings RestoringSettings { get; }

        LiveDbProperties DatabaseProperties { get; }
        BaseFsAdapterForRestore RestoreHelper { get; }

        RestoringRevisionInfo RevisionInfo { get; }
        RevRetrievingMode DownloadMode { get; }

        TriStateBool RestoredDbExists { get; }
        DataFolderRegistry FolderRegistry { get; }
        SqlServerDataFolders TargetFileFolders { get; }

        bool RelocateFiles { get; set; }
    }    
}
