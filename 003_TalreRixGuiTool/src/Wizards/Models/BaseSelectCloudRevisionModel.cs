/*
 * Base wizard page for picking a backup revision from cloud storage or an FTP location. Load runs
 * as a long load and fills DownloadParameters with the available SQL servers and, if a revision is
 * already chosen, with that database's revisions. It then switches to the GUI thread through
 * ThreadGuiWorker.Invoke to show errors or refresh the SelectCloudRevisionView. ReextractRevisions
 * reloads the revision list on a background thread when another database is picked. Both queries
 * hide the informer in a finally block, so it is cleared on success, on error and on thread abort.
 */
namespace TalreRix.GuiTool.Wizards.Models
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.Utils;
    using TalreRix.GuiTool.Wizards.Views;
    using TalreRix.SharedLocalBLL.DAL;
    using TalreRix.SharedLocalBLL.Downloading;
    using TalreRix.SharedLocalBLL.Utils;

    using CloudBLL.BLL;

    internal abstract class BaseSelectCloudRevisionModel : WizardPageBaseModel
    {
        /// <summary>
        /// Set only in Load, after the early return for servers that are already loaded;
        /// ReextractRevisions depends on it being set.
        /// </summary>
        protected IUmsRevBrowser UploadedRevBrowser;

        protected readonly BaseDownloadRestoreWizardData _Data;

        public BaseSelectCloudRevisionModel(BaseDownloadRestoreWizardData data, UserControl panel)
            : base(panel)
        {
            _Data = data;
            // The panel must be a SelectCloudRevisionView, because the cast throws otherwise. The
            // view gets a reference back to this model.
            var oControl = (SelectCloudRevisionView) panel;
            oControl.Model = this;
        }

        public override string Title
        {
            get
            {
                return "Select backup";
            }
        }

        public override string Description
        {
            get
            {
                var sOperation = _Data.IsRestoreWizard ? "restore" : "download";

                // FTP sources get FTP wording, and every other source type is described as web
                // storage.
                if (_Data.RevisionInfo.SourceType == RevSourceType.FtpLocation)
                    return string.Format("Select backup to {0} from the FTP server", sOperation);

                return string.Format("Select backup to {0} from the SQL Cloud Backup web storage", sOperation);
            }
        }

        public override bool LongLoad
        {
            get
            {
                return true;
            }
        }

        public override void Load(IWizardInformer informer)
        {
            try
            {
                // If the server list is already loaded, for example by an earlier Load, the method
                // returns at once; the finally block still runs and hides the informer.
                if (_Data.DownloadParameters.Uploads_SqlServers != null)
                    return;

                UploadedRevBrowser = _Data.CreateRevBrowser();

                // Actors are created once, when first needed, with the wizard's parent form.
                if (_Data.RestoreHelper == null)
                    _Data.InitActors(ParentForm);

                var hasServers = UploadedRevBrowser.GetAvailableSqlServers();

                var sError = hasServers.Error;

                // On error the server list stays unset, so the next Load tries again.
                if (string.IsNullOrEmpty(hasServers.Error))
                    _Data.DownloadParameters.Uploads_SqlServers = hasServers.Value;
                    
                // When a revision is already selected, the list for its server and database is
                // reloaded using the current quick filter, custom date and backup type. A revision
                // error is shown, but the server list still refreshes.
                if (_Data.RevisionInfo.IsInit && string.IsNullOrEmpty(sError))
                {
                    var oDatabase = _Data.DownloadParameters.FindCloudDatabase(_Data.RevisionInfo.SqlServerName, _Data.RevisionInfo.DbName);
                    if (oDatabase != null)
                    {
                        var oResult = UploadedRevBrowser.GetAvailableRevisions(oDatabase.Id,
                                                                               _Data.DownloadParameters.
                                                                                   CloudRevisionsFilter_QuickFilter,
                                                                               _Data.DownloadParameters.
                                                                                   CloudRevisionsFilter_CustomDate,
                                                                               _Data.DownloadParameters.
                                                                                   CloudRevisionsFilter_BackupType);

                        if (string.IsNullOrEmpty(oResult.Error))
                            _Data.DownloadParameters.Uploads_Revisions = oResult.Value;
                        else
                            ThreadGuiWorker.Invoke(Content.ParentForm, () => informer.ShowError(oResult.Error));
                    }
                }

                // Runs on the GUI thread; if there is a server error, it is shown instead of
                // refreshing the view.
                ThreadGuiWorker.Invoke(Content.ParentForm, delegate
                    {
                        if (!string.IsNullOrEmpty(sError))
                        {
                            informer.ShowError(sError);
                            return;
                        }

                        ((SelectCloudRevisionView) Content).UpdateSqlServers();

                        ((SelectCloudRevisionView)Content).UpdateRevisionList();
                    });
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Any other failure is shown and the navigation buttons are refreshed, while a
                // ThreadAbortException just ends the load quietly.
                informer.ShowErrorOrException(ex);
                informer.UpdateNavigations();
            }
            finally
            {
                informer.HideInformer();
            }

        }

        public override bool Validate(IWizardInformer informer)
        {
            // Validation fails until RevisionInfo has been initialised with a chosen backup.
            if (!_Data.RevisionInfo.IsInit)
            {
                informer.ShowInformation("Please select a backup to download.");
                return false;
            }

            return true;
        }

        public void ReextractRevisions(IWizardInformer informer, CloudDatabaseInfo database)
        {
            // With no database selected, the revision list is cleared at once on the calling
            // thread and no query runs.
            if (database == null)
            {
                _Data.DownloadParameters.Uploads_Revisions = null;
                ((SelectCloudRevisionView)Content).UpdateRevisionList();
                return;
            }

            informer.ShowProgress();
            // Only one query runs at a time. A request made while LoadThread is still alive is
            // dropped, and the running thread's finally block hides the progress shown just above.
            if (LoadThread != null && LoadThread.IsAlive)
                return;

            LoadThread = ThreadWorker.CreateBackgroundThread(delegate
                {
                    try
                    {
                        var oResult = UploadedRevBrowser.GetAvailableRevisions(database.Id,
                                                           _Data.DownloadParameters.
                                                               CloudRevisionsFilter_QuickFilter,
                                                           _Data.DownloadParameters.
                                                               CloudRevisionsFilter_CustomDate,
                                                           _Data.DownloadParameters.
                                                               CloudRevisionsFilter_BackupType);

                        // Revisions are stored only on success, so after an error the previous
                        // list stays in DownloadParameters.
                        if (string.IsNullOrEmpty(oResult.Error))
                            _Data.DownloadParameters.Uploads_Revisions = oResult.Value;

                        ThreadGuiWorker.Invoke(
                            Content.ParentForm,
                            delegate
                                {
                                    if (!string.IsNullOrEmpty(oResult.Error))
                                    {
                                        informer.ShowError(oResult.Error);
                                        return;
                                    }
                                    ((SelectCloudRevisionView)Content).UpdateRevisionList();
                                });
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception ex)
                    {
                        informer.ShowErrorOrException(ex);
                        informer.UpdateNavigations();
                    }
                    finally
                    {
                        informer.HideInformer();
                    }
                });

            LoadThread.Start();
        }
    }
}
