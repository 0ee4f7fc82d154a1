/*
 * Routes each download and restore query through an agent's query executor, for use when the GUI
 * is connected to an agent. The agent is held in one field that ChangeAgent can replace, so every
 * later call goes to the newest agent, including the path-template save and read. Email sending
 * and agent connection are always reported as available, while locality follows the agent.
 */
using System;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine.Downloading
{
    internal class C2ADownloadRestoreActor : IDownloadRestoreActor
    {
        private AgentWrapper Agent;

        public C2ADownloadRestoreActor(AgentWrapper agent)
        {
            Agent = agent;
        }

        public void ChangeAgent(AgentWrapper agent)
        {
            Agent = agent;
        }

        public ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
        {
            return Agent.QueryExecutor.CanRestoreWithOptions(connectionSettings, restoringSettings);
        }

        public ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings)
        {
            return Agent.QueryExecutor.GetDbPropertiesForRestoring(connectionSettings);
        }

        public bool CanSendEmails
        {
            get { return true; }
        }

        #region Downloading

        public bool IsLocal
        {
            get { return Agent.IsLocalServer; }
        }

        public bool ConnectedToAgent
        {
            get { return true; }
        }

        public AgentWrapper GetAgent()
        {
            return Agent;
        }

        public void SaveDownloadRevPathTemplate(bool isFile, string template)
        {
            Agent.SaveDownloadRevPathTemplate(isFile, template);
        }

        /// <summary>
        /// The agent's extract call comes first so that the two template properties read next
        /// reflect it; the pair holds the file template, then the folder template.
        /// </summary>
        public Pair<string, string> ExtractDownloadPathTemplates()
        {
            Agent.ExtractDownloadPathTemplates();
            return new Pair<string, string>(Agent.DownloadFilePathTemplate, Agent.DownloadFolderPathTemplate);
        }

        public ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(Guid revisionId, int locationId)
        {
            return Agent.QueryExecutor.CanDownloadRevisionSetFromFtp(revisionId, locationId);
        }

        public ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder)
        {
            return Agent.QueryExecutor.CanSaveDownloadedFilesToFolder(folder);
        }

        #endregion
    }
}
