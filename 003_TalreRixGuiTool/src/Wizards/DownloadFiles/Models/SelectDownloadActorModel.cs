/*
 * First page of the download wizard, shown only when several agents exist, where the user picks
 * the SQL Server whose agent runs the download. Validate requires an active agent. The page action
 * then asks that agent for its download status. If a job is still running, the user is asked
 * whether to open the status window: declining fails the action, and accepting makes NextPageKey
 * return -1 instead of leading to the file source page.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Models
{
    class SelectDownloadActorModel : WizardPageBaseModel
    {
        private readonly DownloadFilesWizardData _Data;
        /// <summary>
        /// Set by ExecuteAction and read by NextPageKey.
        /// </summary>
        private bool _NeedGotoDownloadStatus;
        public SelectDownloadActorModel(DownloadFilesWizardData data, UserControl panel)
            : base(panel)
        {
            _Data = data;
        }

        public override string Title
        {
            get { return "Choose server"; }
        }

        public override string Description
        {
            get { return "Choose the server where you want to download files"; }
        }

        public override int Key
        {
            get { return (int)WizardPage.DestinationServer; }
        }

        public override int PrevPageKey
        {
            get { return -1; }
        }

        public override int NextPageKey
        {
            get
            {
                if (_NeedGotoDownloadStatus)
                {
                    return -1;
                }
                return (int) WizardPage.FileSource;
            }
        }

        public override bool ButtonBackVisible
        {
            get { return false; }
        }

        public override bool Validate(IWizardInformer informer)
        {
            // Each link is checked in turn, because the actor can be unset, have no agent, or have
            // an agent that is not active.
            if (_Data.DownloadActor == null || _Data.DownloadActor.Agent == null || _Data.DownloadActor.Agent.Status != AgentStatus.Active)
            {
                informer.ShowInformation("Please select an active SQL Server");
                return false;
            }
            return true;
        }

        public override bool HasAction
        {
            get { return true; }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            ServiceQueryResult<FileDownloadStatusInfo> result = _Data.DownloadActor.Agent.QueryExecutor.GetFileDownloadStatusInfo();
            if (!String.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return false;
            }
            // Reset on every run, so an earlier yes answer does not carry over once the job has
            // finished.
            _NeedGotoDownloadStatus = false;

            if (result.Value != null)
            {
                // Any status other than NotStarted, Success or Error counts as a job still
                // running; a finished Success, for example, lets the wizard continue normally.
                if (result.Value.Task.Status != DownloadFileSetTaskStatus.NotStarted &&
                    result.Value.Task.Status != DownloadFileSetTaskStatus.Success &&
                    result.Value.Task.Status != DownloadFileSetTaskStatus.Error)
                {
                    bool doIt = informer.ShowYesNo("There is an active Download Job on the specified SQL Cloud Backup agent. Simultaneous downloads are not supported. Do you want to open the File Download Status window?");
                    if (!doIt)
                    {
                        // Declining fails the action and leaves the flag false.
                        return false;
                    }
                    _NeedGotoDownloadStatus = true;
                }
            }

            return true;

        }
    }
}
