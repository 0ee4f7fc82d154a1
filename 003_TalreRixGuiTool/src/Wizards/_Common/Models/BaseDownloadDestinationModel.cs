/*
 * Base wizard page for choosing where a downloaded backup goes. Load refreshes the
 * DownloadDestinationView and, while the wizard data reports no templates loaded, extracts the
 * path template on a background thread before updating the view on the GUI thread. Validate checks
 * that the passphrase and target path are filled in. ExecuteAction then runs the checks that query
 * the actor, saves the template if asked, verifies the passphrase and looks for active tasks on
 * the target file, stopping at the first failure.
 */
namespace TalreRix.GuiTool.Wizards._Common.Models
{
    using System.Threading;
    using System.Windows.Forms;

    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.Utils;
    using TalreRix.GuiTool.Wizards.Views;
    using TalreRix.SharedLocalBLL.DAL;
    using TalreRix.SharedLocalBLL.Utils;
    using TalreRix.GuiTool.Wizards.Models;

    using CloudBLL.BLL;


    internal abstract class BaseDownloadDestinationModel : WizardPageBaseModel
    {
        protected readonly BaseDownloadRestoreWizardData _Data;

        protected readonly DownloadDestinationView _Content;

        /// <summary>
        /// Set by the subclass; the passphrase checks apply only when this is true and the revision
        /// needs decrypting.
        /// </summary>
        protected readonly bool NeedCheckPassphrase;

        public BaseDownloadDestinationModel(BaseDownloadRestoreWizardData data, DownloadDestinationView content, bool needCheckPassphrase)
            : base(content)
        {
            _Data = data;

            _Content = content;

            NeedCheckPassphrase = needCheckPassphrase;
        }

        public override void Load(IWizardInformer informer)
        {
            base.Load(informer);

            var oContent = (DownloadDestinationView)Content;
            oContent.UpdateView();

            if (!_Data.TemplatesWereLoaded)
            {
                // The template is fetched off the GUI thread, and UpdateTemplate is marshalled
                // back to the GUI thread once extraction ends.
                ThreadStart oThreadStart = () =>
                    {
                        _Data.ExtractDownloadRevPathTemplate();

                        ThreadGuiWorker.Invoke(
                            oContent.ParentForm,
                            delegate
                                {
                                    oContent.UpdateTemplate();
                                });
                    };

                var oThread = ThreadWorker.CreateBackgroundThread(oThreadStart);
                oThread.Start();
            }
        }

        public override bool Validate(IWizardInformer informer)
        {
            // The passphrase is required only when both conditions hold; the nested if carries the
            // second test.
            if (_Data.RevisionInfo.NeedDecrypt && NeedCheckPassphrase)
            if (string.IsNullOrEmpty(_Data.PassPhrase))
            {
                informer.ShowInformation("Please specify the passphrase");
                return false;
            }

            if (string.IsNullOrEmpty(_Data.TargetPath))
            {
                // The message depends on the mode: single-file downloads need a file path, and
                // other modes need a folder.
                if (_Data.DownloadMode == RevRetrievingMode.DownloadSingleFile)
                    informer.ShowInformation("Please specify a file name and path.");
                else
                    informer.ShowInformation("Please specify a target folder.");

                return false;
            }
            return true;
        }

        public override bool HasAction
        {
            get
            {
                return true;
            }
        }

        public override bool ExecuteAction(IWizardInformer informer)
        {
            // For FTP revision sets saved to a folder, the actor first confirms that the whole set
            // can be downloaded; its Error text explains any refusal.
            if ((_Data.DownloadMode == RevRetrievingMode.SaveFtpRevisionsToFolder)
                && (_Data.RevisionInfo.SourceType == RevSourceType.FtpLocation)
                && (_Data.RevisionInfo.Source != null))
            {
                var oResult = _Data.Actor.CanDownloadRevisionSetFromFtp(_Data.RevisionInfo.RevisionGuid, _Data.RevisionInfo.Source.LocationId);
                if (!oResult.Value)
                {
                    informer.ShowInformation(oResult.Error);
                    return false;
                }
            }

            if (_Data.DownloadMode == RevRetrievingMode.SaveFtpRevisionsToFolder)
            {
                // Error means the check itself failed, and a non-empty Value is a reason the
                // folder can't be used. Either one stops the action.
                var oResult = _Data.Actor.CanSaveDownloadedFilesToFolder(_Data.TargetPath);
                if (!string.IsNullOrEmpty(oResult.Error))
                {
                    informer.ShowError(oResult.Error);
                    return false;
                }

                if (!string.IsNullOrEmpty(oResult.Value))
                {
                    informer.ShowError(oResult.Value);
                    return false;
                }
            }

            // The template is saved before the passphrase and task checks, so it is kept even if
            // those checks fail.
            if (_Data.SaveTemplateFileName)
                _Data.SaveDownloadingTemplate();

            var bSuccess = true;
            if (_Data.RevisionInfo.NeedDecrypt && NeedCheckPassphrase)
            {
                // The passphrase check shows dialogs, so it runs on the GUI thread, using the
                // informer cast to Form. Its result comes back through the captured bSuccess,
                // which is read after Invoke returns.
                ThreadGuiWorker.Invoke(
                    informer as Form,
                    delegate
                        {
                            bSuccess = _Data.ValidateRevisionPassphrase(informer, false);
                        });
                if (!bSuccess)
                    return bSuccess;
            }

            var oClient = _Data.GetQueryExecutor();
            // Without a query executor, the active-task check is skipped and the action succeeds.
            if(oClient!=null)
            {
                var oResult = oClient.HasActiveTasksForThisFile(_Data.TargetPath);
                ThreadGuiWorker.Invoke(
                    informer as Form,
                    delegate
                    {
                        if(!string.IsNullOrEmpty(oResult.Error))
                        {
                            informer.ShowError(oResult.Error);
                            bSuccess = false;
                            return;
                        }

                        if (oResult.Value==null)
                            return;

                        if(string.IsNullOrEmpty(oResult.Value.Message))
                            return;

                        // Information only notifies the user and lets the action continue. Warning
                        // continues only if the user answers yes. Error stops the action. Other
                        // types change nothing.
                        switch(oResult.Value.Type)
                        {
                            case EventsType.Information:
                                informer.ShowInformation(oResult.Value.Message);
                                break;
                            case EventsType.Warning:
                                if (!informer.ShowYesNo(oResult.Value.Message))
                                {
                                    bSuccess = false;
                                    return;
                                }
                                break;
                            case EventsType.Error:
                                informer.ShowExclamation(oResult.Value.Message);
                                bSuccess = false;
                                break;
                        }
                    });
            }

            return bSuccess;
        }
    }
}
