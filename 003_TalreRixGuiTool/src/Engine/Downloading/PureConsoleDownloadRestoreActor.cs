/*
 * Answers the same download and restore questions as the agent-based actor, but in the GUI's own
 * process, for use with no agent. The three query methods each build a fresh
 * DownloadRestoreWizardHelper and turn any exception into a result with FailReason.Other and a
 * friendly message, so callers see failures as results and not as exceptions. Download path
 * templates are kept in the current user's registry under DownloadWizard, one value for the file
 * template and one for the folder template. No agent, email sending or FTP check is available
 * here.
 */
using System;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Engine.Downloading
{
    /// <summary>
    /// Use local methods instead of methods through the C2A.
    /// </summary>
    internal class PureConsoleDownloadRestoreActor : IDownloadRestoreActor
    {
        /// <summary>
        /// Any exception is caught, not only SQL ones; the friendly message becomes Error and no
        /// Value is set.
        /// </summary>
        public ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings)
        {
            try
            {
                var helper = new DownloadRestoreWizardHelper();
                var localResult = helper.CanRestoreWithOptions(connectionSettings, restoringSettings);
                return localResult;
            }
            catch (Exception ex)
            {
                var mes = ExceptionProcessing.GetFriendlyMessage(ex);
                return new ServiceQueryResult<string>
                {
                    FailReason = ServiceFailReason.Other, 
                    Error = mes.Message
                };
            }
        }

        public ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings)
        {
            try
            {
                var helper = new DownloadRestoreWizardHelper();
                var localResult = helper.GetDbPropertiesForRestoring(connectionSettings);
                return localResult;
            }
            catch (Exception ex)
            {
                var mes = ExceptionProcessing.GetFriendlyMessage(ex);
                return new ServiceQueryResult<LiveDbProperties>
                {
                    FailReason = ServiceFailReason.Other,
                    Error = mes.Message
                };
            }
        }

        public ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder)
        {
            try
            {
                var helper = new DownloadRestoreWizardHelper();
                var localResult = helper.CanSaveDownloadedFilesToFolder(folder);
                return localResult;
            }
            catch (Exception ex)
            {
                var mes = ExceptionProcessing.GetFriendlyMessage(ex);
                return new ServiceQueryResult<string>
                {
                    FailReason = ServiceFailReason.Other,
                    Error = mes.Message
                };
            }
        }

        public bool CanSendEmails
        {
            get { return false; }
        }

        public bool IsLocal
        {
            get { return true; }
        }

        public bool ConnectedToAgent
        {
            get { return false; }
        }

        /// <summary>
        /// ConnectedToAgent is false for this actor, so there is no agent to return and the call
        /// throws NotSupportedException.
        /// </summary>
        public AgentWrapper GetAgent()
        {
            throw new NotSupportedException();
        }

        public void SaveDownloadRevPathTemplate(bool isFile, string template)
        {
            using (var key = RegistryWorker.Instance.GetRegistryKeyForUser(@"DownloadWizard"))
            {
                // isFile true writes TargetFilePathTemplate and false writes
                // TargetFolderPathTemplate; ExtractDownloadPathTemplates reads these same names
                // back.
                var templateName = isFile ? "TargetFilePathTemplate" : "TargetFolderPathTemplate";
                RegistryWorker.Instance.SetValue(key, templateName, template);
            }
        }

        public Pair<string, string> ExtractDownloadPathTemplates()
        {
            using (var key = RegistryWorker.Instance.GetRegistryKeyForUser(@"DownloadWizard"))
            {
                // A missing value reads as an empty string, so before any save both parts of the
                // pair are empty.
                var tempFile = RegistryWorker.Instance.GetStringValue(key, "TargetFilePathTemplate", string.Empty);
                var tempFolder = RegistryWorker.Instance.GetStringValue(key, "TargetFolderPathTemplate", string.Empty);
                return new Pair<string, string>(tempFile, tempFolder);
            }
        }

        public ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(Guid revisionId, int locationId)
        {
            // No local FTP check is made; the result is a new object with none of its fields
            // assigned here.
            return new ServiceQueryResult<bool>();
        }
    }
}
