/*
 * Supplies the restore wizard's file-system operations in two ways: on the local machine with
 * standard Windows Forms dialogs and an in-process restore engine, or through an agent's query
 * executor and remote browse dialogs. The abstract base fixes the contract and adds two shared
 * helpers. AnalyzeFile turns a subclass's revision lookup into a RestoreAnalyzeFileResult, using
 * the subclass's GetHostName for the not-found message. GetDefaultBackupFolder caches one SQL
 * Server default backup folder per connection string for the adapter's lifetime. Progress from a
 * local conversion reaches callers through the RestoreProgress field; the agent variant rejects
 * conversion outright.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Forms.RemoteFileSystem;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Engine;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Restoring;
using TalreRix.SharedLocalBLL.Verification;
using TalreRix.StorageSharedTypes;
using AppInfo = TalreRix.RepositoryBLL.AppInfo;

namespace TalreRix.GuiTool.UiHelpers.RestoreWizard
{
    /// <summary>
    /// Subclasses supply the browse dialogs, revision lookup, data-file listing and conversion,
    /// while AnalyzeFile and GetDefaultBackupFolder are shared on top of them.
    /// </summary>
    public abstract class BaseFsAdapterForRestore
    {
        /// <summary>
        /// In the code shown, only the console StartConvert uses this form, as the owner when it
        /// shows conversion errors.
        /// </summary>
        protected readonly Form _Form;

        protected BaseFsAdapterForRestore(Form form)
        {
            _Form = form;
        }

        public abstract ServiceQueryResult<RevFileInfo_Restore> GetStorageFileInfo(string fileName, Guid wantedRevisionId);

        /// <summary>
        /// A reported error wins first, then a missing file, then success. If no error is reported
        /// but Value is null, the FileExists access throws and the catch turns that into a failure
        /// carrying the exception message.
        /// </summary>
        public RestoreAnalyzeFileResult AnalyzeFile(string fileName, Guid wantedRevisionId)
        {
            try
            {
                ServiceQueryResult<RevFileInfo_Restore> revInfo = GetStorageFileInfo(fileName, wantedRevisionId);
                if (!string.IsNullOrEmpty((revInfo).Error))
                {
                    return RestoreAnalyzeFileResult.CreateFail(revInfo.Error);
                }

                if (!revInfo.Value.FileExists)
                {
                    // The host is the local machine name for the console adapter and the agent
                    // host for the agent adapter.
                    string hostName = this.GetHostName();
                    string error = string.Format("The {0} file was not found on the {1} server.", fileName, hostName);
                    return RestoreAnalyzeFileResult.CreateFail(error);
                }

                return RestoreAnalyzeFileResult.CreateSuccessful(revInfo.Value);
            }
            catch (Exception exc)
            {
                // Any exception from the subclass lookup becomes a failed result, so callers only
                // ever get a result object back.
                return RestoreAnalyzeFileResult.CreateFail(exc.Message);
            }
        }

        /// <summary>
        /// On cancel, BrowseForFolder in both subclasses returns currentPath unchanged, while
        /// BrowseDataFileLocation returns an empty string locally but currentPath through the
        /// agent. The other browse methods return an empty string.
        /// </summary>
        public abstract string BrowseDataFileLocation(string currentPath, string title, string fileNameFilter, bool allowNetwork);

        public abstract string BrowseBakFileLocation(string currentPath, string @extension);

        public abstract string BrowseFileForRestore(string currentPath);

        public abstract string BrowseForDestination(string currentPath, bool multiFiles);

        public abstract string BrowseForTalrerixDestination(string title, string currentPath, bool isTemplate);

        public abstract string BrowseForFolder(string currentPath, string title, bool allowNetwork, bool isTemplate);

        protected abstract string GetHostName();

        public abstract ServiceQueryResult<BackupFileInfo[]> GetFileList(ConfigurationRestore config);

        public abstract bool StartConvert(ConfigurationConvert config);

        /// <summary>
        /// The dictionary is created lazily on first use and keyed by the exact connection string
        /// with the default ordinal, case-sensitive comparison.
        /// </summary>
        private Dictionary<string, string> connString_2_backupFolder;

        /// <summary>
        /// Only the first call for a given string opens a SQL connection; later calls are answered
        /// from the cache. For example, if the first call for string "A" fails, "A" is cached as an
        /// empty string, and every later call for "A" returns empty without trying again.
        /// </summary>
        public string GetDefaultBackupFolder(string connectionString)
        {
            if (this.connString_2_backupFolder == null)
            {
                this.connString_2_backupFolder = new Dictionary<string, string>();
            }
            if (this.connString_2_backupFolder.ContainsKey(connectionString))
            {
                return this.connString_2_backupFolder[connectionString];
            }
            string folder;
            try
            {
                // The using block disposes the connector even when opening it or reading the
                // folder throws.
                using (var connector = new SqlAdapter(connectionString))
                {
                    connector.Open();
                    folder = connector.GetDefaultBackupFolder();
                }
            }
            catch
            {
                // Every failure, including a failed connection, is folded into an empty string,
                // and that empty value is cached below like a real folder.
                folder = string.Empty;
            }
            // Add cannot hit a duplicate here because the ContainsKey check above already returned
            // for any cached key.
            this.connString_2_backupFolder.Add(connectionString, folder);
            return folder;
        }

        /// <summary>
        /// This is a public delegate field rather than an event. In this code, only the console
        /// StartConvert raises it.
        /// </summary>
        public EventHandler<RestoreEventArgs> RestoreProgress;
    }

    /// <summary>
    /// Type says which outcome applies: CreateFail fills only Error, and CreateSuccessful fills
    /// only FileInfo.
    /// </summary>
    public class RestoreAnalyzeFileResult
    {
        public string Error;
        public ResultType Type;
        public RevFileInfo_Restore FileInfo;

        public static RestoreAnalyzeFileResult CreateFail(string message)
        {
            return new RestoreAnalyzeFileResult() { Type = ResultType.Failed, Error = message };
        }

        public static RestoreAnalyzeFileResult CreateSuccessful(RevFileInfo_Restore revInfo)
        {
            return new RestoreAnalyzeFileResult() { Type = ResultType.Successful, FileInfo = revInfo };
        }
    }

    /// <summary>
    /// Everything runs on the local machine: revision lookups and conversion run in process, and
    /// browsing uses standard WinForms dialogs.
    /// </summary>
    public class ConsoleFsAdapterForRestore : BaseFsAdapterForRestore
    {
        public ConsoleFsAdapterForRestore(Form form)
            : base(form)
        {
        }

        public override ServiceQueryResult<RevFileInfo_Restore> GetStorageFileInfo(string fileName, Guid wantedRevisionId)
        {
            // A new executor is built for each call with an empty listener array, so no
            // IErrorListener receives its errors. Only the returned Error and FailReason carry
            // them.
            var qe = new InlineVerificationExecutor(new ErrorManager(new IErrorListener[0]));
            ServiceQueryResult<VerifyAfterDownloadRevInfo> revInfo = qe.GetRevFileInfo(fileName, wantedRevisionId);
            // Only the inner RevInfo is passed on, and a null Value stays null, which AnalyzeFile
            // then handles as described above.
            return new ServiceQueryResult<RevFileInfo_Restore>()
            {
                Error = revInfo.Error,
                FailReason = revInfo.FailReason,
                Value = revInfo.Value != null ? revInfo.Value.RevInfo : null
            };
        }

        public override string BrowseDataFileLocation(string currentPath, string title, string fileNameFilter, bool allowNetwork)
        {
            // The title and allowNetwork arguments are not used here, and no default extension is
            // passed.
            var path = BrowseFileForSave(currentPath, string.Empty, fileNameFilter);
            return path;
        }

        /// <summary>
        /// Given "D:\data\db.mdf", the dialog starts in D:\data if that folder exists and pre-fills
        /// "db.mdf". With an empty path, it opens with a blank name. Cancel returns an empty
        /// string.
        /// </summary>
        private string BrowseFileForSave(string currentPath, string extension, string filter)
        {
            using (var frm = new SaveFileDialog())
            {
                frm.Filter = filter;
                frm.DefaultExt = extension;
                if (string.IsNullOrEmpty(currentPath) == false)
                {
                    var currentFolder = System.IO.Path.GetDirectoryName(currentPath);
                    // Path.GetDirectoryName gives null for a root or bare name, and
                    // Directory.Exists(null) is false, so the initial directory is then left
                    // unset.
                    if (System.IO.Directory.Exists(currentFolder))
                        frm.InitialDirectory = currentFolder;
                    frm.FileName = System.IO.Path.GetFileName(currentPath);
                }
                else
                    frm.FileName = string.Empty;
                if (frm.ShowDialog() != DialogResult.OK)
                    return string.Empty;
                return frm.FileName;
            }
        }

        public override string BrowseBakFileLocation(string currentPath, string extension)
        {
            var filter = "SQL Server backup files(*.bak)|*.bak|All files|*.*";
            // The extension becomes the dialog's DefaultExt, which it appends when the user types
            // a name without one.
            var path = BrowseFileForSave(currentPath, extension, filter);
            return path;
        }

        public override string BrowseFileForRestore(string currentPath)
        {
            using (var frm = new OpenFileDialog())
            {
                const string filter = "Backups (*.talrerix)|*.talrerix|All files|*.*";
                frm.Filter = filter;
                try
                {
                    // An existing file opens its folder with the file preselected, and an existing
                    // folder becomes the start directory. Any other text is placed as the file
                    // name.
                    if (System.IO.File.Exists(currentPath))
                    {
                        frm.InitialDirectory = System.IO.Path.GetDirectoryName(currentPath);
                        frm.FileName = currentPath;
                    }
                    else if (System.IO.Directory.Exists(currentPath))
                        frm.InitialDirectory = currentPath;
                    else
                        frm.FileName = currentPath;
                }
                catch (Exception)
                {
                    // Ignore
                }
                if (frm.ShowDialog() != DialogResult.OK)
                    return String.Empty;
                return frm.FileName;
            }
        }

        public override string BrowseForTalrerixDestination(string title, string currentPath, bool isTemplate)
        {
            // The title and isTemplate arguments are not used, and the full currentPath is put
            // into the file name box.
            using (var frm = new SaveFileDialog())
            {
                frm.Filter = "SQL Cloud Backup files (*.talrerix)|*.talrerix|All files|*.*";
                frm.DefaultExt = "talrerix";
                frm.FileName = currentPath;
                if (frm.ShowDialog() != DialogResult.OK)
                    return string.Empty;
                return frm.FileName;
            }
        }

        public override string BrowseForDestination(string currentPath, bool multiFiles)
        {
            // A single backup file is chosen with a save dialog defaulting to .bak, while several
            // files take a destination folder instead.
            if (!multiFiles)
            {
                using (var frm = new SaveFileDialog())
                {
                    frm.Filter = "SQL Server backups (*.bak)|*.bak|All files|*.*";
                    frm.DefaultExt = "bak";
                    frm.FileName = currentPath;
                    if (frm.ShowDialog() != DialogResult.OK)
                        return string.Empty;
                    return frm.FileName;
                }
            }
            using (var frm = new FolderBrowserDialog())
            {
                frm.SelectedPath = currentPath;
                if (frm.ShowDialog() != DialogResult.OK)
                    return string.Empty;
                return frm.SelectedPath;
            }
        }

        protected override string GetHostName()
        {
            // AnalyzeFile shows this name in its not-found message.
            return System.Environment.MachineName;
        }

        public override ServiceQueryResult<BackupFileInfo[]> GetFileList(ConfigurationRestore config)
        {
            // A fresh RestoreStarter is created for each call, and the call runs synchronously on
            // the caller's thread.
            var restoreStarter = new RestoreStarter();
            ServiceQueryResult<BackupFileInfo[]> dataFiles = restoreStarter.GetDataFilesForRevision(config);
            return dataFiles;
        }

        public override bool StartConvert(ConfigurationConvert config)
        {
            var restoreStarter = new RestoreStarter();
            // The conversion writes its logs to the console log folder from AppInfo.
            restoreStarter.LogsFolder = AppInfo.ConsoleLogFolder;
            // The lambda reads RestoreProgress at each event rather than capturing it once, so
            // handlers attached while the conversion runs still receive updates.
            restoreStarter.RestoreProgress += (s, e) =>
            {
                if (this.RestoreProgress != null)
                    this.RestoreProgress(s, e);
            };
            List<Exception> exceptions = restoreStarter.Convert(config);
            // A null or empty exception list counts as success. Otherwise, all exceptions are
            // shown together through ThreadGuiWorker.Invoke against _Form, and the method returns
            // false.
            if (exceptions != null && exceptions.Count > 0)
            {
                ThreadGuiWorker.Invoke(_Form, () => MsgBox.ShowException(_Form, string.Empty, exceptions));
                return false;
            }
            return true;
        }

        public override string BrowseForFolder(string currentPath, string title, bool allowNetwork, bool isTemplate)
        {
            using(var frm = new FolderBrowserDialog())
            {
                frm.SelectedPath = currentPath;
                // Unlike BrowseForDestination, cancelling here returns the original path rather
                // than an empty string.
                if (frm.ShowDialog() != DialogResult.OK)
                    return currentPath;
                return frm.SelectedPath;
            }
        }
    }

    /// <summary>
    /// Lookups and data-file listing are delegated to the agent's QueryExecutor, and browsing uses
    /// remote dialogs that list the agent machine's file system.
    /// </summary>
    public class AgentFsAdapterForRestore : BaseFsAdapterForRestore
    {
        public readonly AgentWrapper Agent;
        /// <summary>
        /// This may be null. BrowseDataFileLocation, BrowseFileForRestore and BrowseForFolder then
        /// fall back to Agent.Host for the dialog caption.
        /// </summary>
        private readonly SqlServerInfo _SqlServerInfo;

        public AgentFsAdapterForRestore(AgentWrapper agent, SqlServerInfo sqlServerInfo, Form form)
            : base(form)
        {
            this.Agent = agent;
            this._SqlServerInfo = sqlServerInfo;
        }

        /// <summary>
        /// This takes both the agent and the server info from the same SqlServerItem.
        /// </summary>
        public AgentFsAdapterForRestore(SqlServerItem sqlServer, Form form)
            : base(form)
        {
            this.Agent = sqlServer.Agent;
            this._SqlServerInfo = sqlServer.SqlServerInfo;
        }

        public override ServiceQueryResult<RevFileInfo_Restore> GetStorageFileInfo(string fileName, Guid wantedRevisionId)
        {
            // The result is unwrapped the same way as in the console adapter, but the lookup runs
            // on the agent's side.
            ServiceQueryResult<VerifyAfterDownloadRevInfo> revInfo = this.Agent.QueryExecutor.GetRevFileInfo(fileName, wantedRevisionId);
            return new ServiceQueryResult<RevFileInfo_Restore>()
            {
                Error = revInfo.Error,
                FailReason = revInfo.FailReason,
                Value = revInfo.Value != null ? revInfo.Value.RevInfo : null
            };
        }

        public override string BrowseDataFileLocation(string currentPath, string title, string fileNameFilter, bool allowNetwork)
        {
            using (var frm = new RemoteFileDialog(Agent.QueryExecutor, currentPath, false, fileNameFilter, allowNetwork))
            {
                string whereAmI = _SqlServerInfo != null ? _SqlServerInfo.Name : Agent.Host;
                // The title is appended to the dialog's own caption, followed by the server name
                // or host. Cancel returns currentPath rather than an empty string.
                frm.Text = frm.Text + title + " - " + whereAmI;
                frm.OverwritePrompt = true;
                if (frm.ShowDialog() != DialogResult.OK)
                    return currentPath;
                return frm.GetSelectedFilePath();
            }
        }

        public override string BrowseBakFileLocation(string currentPath, string extension)
        {
            using (var dialog = RemoteFileSystemDialog.BrowseFileForSave(Agent.QueryExecutor, currentPath, extension))
            {
                if (dialog.ShowDialogFrom(null) != DialogResult.OK)
                    return String.Empty;
                return (dialog.SelectedFilePath);
            }
        }

        public override string BrowseFileForRestore(string currentPath)
        {
            // The dialog is filtered by AppInfo.Extension, and the server name or agent host is
            // appended to its caption.
            using (var dialog = RemoteFileSystemDialog.BrowseFileForLoad(Agent.QueryExecutor, currentPath, AppInfo.Extension))
            {
                string whereAmI = _SqlServerInfo != null ? _SqlServerInfo.Name : Agent.Host;
                dialog.Text = dialog.Text + " - " + whereAmI;
                if (dialog.ShowDialogFrom(null) != DialogResult.OK)
                    return String.Empty;
                return dialog.SelectedFilePath;
            }
        }

        public override string BrowseForDestination(string currentPath, bool multiFiles)
        {
            // The dialog kind from GetBrowseDialog decides which property is read below:
            // SelectedFolder for a folder browse, SelectedFilePath for a file save.
            using (var frm = GetBrowseDialog(currentPath, multiFiles, "bak"))
            {
                frm.Text = frm.Text + " - " + _SqlServerInfo.Name;
                if (frm.ShowDialogFrom(null) != DialogResult.OK)
                    return String.Empty;
                if (multiFiles)
                    return frm.SelectedFolder;
                else
                    return frm.SelectedFilePath;
            }
        }

        protected override string GetHostName()
        {
            return Agent.Host;
        }

        private RemoteFileSystemDialog GetBrowseDialog(string currentPath, bool multiFiles, string extension)
        {
            // Several files need a target folder, while a single file gets a save dialog that uses
            // the given extension.
            if (multiFiles)
                return RemoteFileSystemDialog.BrowseFolder(Agent.QueryExecutor, currentPath);
            else
                return RemoteFileSystemDialog.BrowseFileForSave(Agent.QueryExecutor, currentPath, extension);
        }

        public override ServiceQueryResult<BackupFileInfo[]> GetFileList(ConfigurationRestore config)
        {
            // The listing is produced by the agent from the same restore configuration that the
            // console adapter passes to a local RestoreStarter.
            ServiceQueryResult<BackupFileInfo[]> dataFiles = Agent.QueryExecutor.GetDataFilesForRevision(config);
            return dataFiles;
        }

        public override bool StartConvert(ConfigurationConvert config)
        {
            // Conversion is not available through an agent; any call throws, so callers must use
            // the console adapter for it.
            throw new NotSupportedException();
        }

        public override string BrowseForTalrerixDestination(string title, string currentPath, bool isTemplate)
        {
            const string filter = "SQL Cloud backup files (*.talrerix)|*.talrerix|All Files (*.*)|*.*";
            // isTemplate is forwarded to the remote dialog, network locations are not allowed, and
            // the caption is the title with the server name in parentheses.
            using (var frm = new RemoteFileDialog(Agent.QueryExecutor, currentPath, isTemplate, filter, false))
            {
                frm.DefaultExt = "talrerix";
                frm.Text = String.Format("{0} ({1})", title, _SqlServerInfo.Name);
                if (frm.ShowDialog() != DialogResult.OK)
                    return String.Empty;
                return frm.GetSelectedFilePath();
            }
        }

        public override string BrowseForFolder(string currentPath, string title, bool allowNetwork, bool isTemplate)
        {
            using (var frm = new RemoteFolderDialog(Agent.QueryExecutor, currentPath, allowNetwork, isTemplate))
            {
                // An empty title is replaced by "Choose folder". DisplayName is used here rather
                // than Name, with Agent.Host as the fallback, and cancelling returns currentPath.
                if (String.IsNullOrEmpty(title))
                    title = "Choose folder";
                string whereAmI = _SqlServerInfo != null ? _SqlServerInfo.DisplayName : Agent.Host;
                frm.Text = title + " - " + whereAmI;
                if (frm.ShowDialog() != DialogResult.OK)
                    return currentPath;
                return frm.GetSelectedFolder();
            }
        }
    }
}
