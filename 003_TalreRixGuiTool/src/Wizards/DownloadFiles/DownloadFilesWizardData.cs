/*
 * Holds the state that every page of the file-download wizard shares, and makes the wizard's two
 * service calls through the download actor's query executor. The constructor fixes the agent list,
 * the starting actor and the default overwrite mode. The pages then fill the selection fields.
 * LoadData fetches the file server list, and StartDownload packs the fields into one
 * DownloadFileSetTask and submits it. Service errors arrive as strings in ServiceQueryResult.Error
 * rather than as exceptions.
 */
using System;
using TalreRix;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.DownloadFiles
{
    public class DownloadFilesWizardData
    {
        public readonly AgentListStore Agents;
        public SqlServerItem DownloadActor;
        /// <summary>
        /// Fixed at construction; the wizard model and the file source page use it to decide
        /// whether the server-choice page appears.
        /// </summary>
        public readonly bool ShowSelectActor;

        public TransFileServerInfo[] FileServers;
        public TransFileServerInfo SelectedSourceServer;
        
        public string AgentId;
        public string[] TreeIds;
        public string[] SourcePaths;
        /// <summary>
        /// Defaults to true, so a target folder is optional unless the user turns this off.
        /// </summary>
        public bool RestoreToOriginalPaths = true;
        public string TargetPath;
        public int CheckedFiles;
        public int CheckedFolders;

        public DownloadFilesVersionType VersionType;
        public DateTime PointInTime;
        public string Passphrase;
        public OverwriteFilesVariant OverwriteFilesMode;

        public DownloadFilesWizardData(AgentListStore agents, SqlServerItem sqlServer)
        {
            Agents = agents;
            DownloadActor = sqlServer;
            // With zero or one registered agent there is nothing to choose, so the actor page is
            // skipped.
            ShowSelectActor = agents.RegisteredAgents.Count > 1;
            OverwriteFilesMode = OverwriteFilesVariant.Overwrite;
        }

        internal bool StartDownload(IWizardInformer informer)
        {
            // The common ancestor of the chosen source paths is sent as TruncatedPath alongside
            // the item ids.
            string truncatedPath = DownloadFileSetTask.GetCommonAncestor(SourcePaths);
            // new Guid throws if AgentId is null or not in GUID form; the file source page only
            // checks that it is non-empty.
            var task = new DownloadFileSetTask
            {
                AgentId = new Guid(AgentId),
                ItemIds = TreeIds,
                VersionType = VersionType,
                PointInTime = PointInTime,
                Passphrase = Passphrase,
                TargetFolder = TargetPath,
                TruncatedPath = truncatedPath,
                RestoreToOriginalPaths = RestoreToOriginalPaths,
                OverwriteFilesMode = OverwriteFilesMode,
                CheckedFiles = CheckedFiles,
                CheckedFolders = CheckedFolders
            };
            ServiceQueryResult result = DownloadActor.Agent.QueryExecutor.StartFilesDownload(task);
            // A non-empty Error means the task was not started; it is shown to the user and false
            // is returned to the page action.
            if (!String.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return false;
            }
            return true;
        }


        internal string LoadData()
        {
            // Without an active agent that has an executor, nothing is fetched and the empty
            // string reports no error, so FileServers stays unset.
            if (DownloadActor.Agent == null || DownloadActor.Agent.Status != AgentStatus.Active ||
                DownloadActor.Agent.QueryExecutor == null)
            {
                return String.Empty;
            }
            //FileServers
            var fileServers = DownloadActor.Agent.QueryExecutor.GetFileServerListFromUms();
            if (!String.IsNullOrEmpty(fileServers.Error))
            {
                return fileServers.Error;
            }
            // A null or empty list leaves FileServers and SelectedSourceServer as they were;
            // otherwise the first server becomes the default source.
            if (fileServers.Value!=null && fileServers.Value.Length>0)
            {
                FileServers = fileServers.Value;
                SelectedSourceServer = FileServers[0];
            }
            return String.Empty;
        }

    }
}
