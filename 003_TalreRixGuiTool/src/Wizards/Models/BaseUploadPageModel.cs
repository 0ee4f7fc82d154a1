/*
 * Shared base for offsite-upload wizard pages. It loads upload settings into an UploadPageView,
 * validates the chosen storage locations and saves locations edited in the view. Load fills the
 * view once; on later visits it only refreshes the view's encryption state. Saving a location
 * clears _WasLoaded and calls Load again on a background thread, so the view is rebuilt from fresh
 * settings. ValidateBodyString checks location inputs, upload quotas and, when web storage is
 * active, each database's existing backups. ValidateBody shows that message and then checks the
 * Azure storage region. Validate itself always passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Forms.UploadProviders;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.RepositoryBLL.RepoSections;

namespace TalreRix.GuiTool.Wizards.Models
{
    abstract class BaseUploadPageModel : WizardPageBaseModel
    {
        protected readonly IUploadWizardData _Data;
        protected readonly UploadPageView _View;
        /// <summary>
        /// Cleared after a successful location save, so the next Load fetches the settings again.
        /// </summary>
        private bool _WasLoaded;
        public override string Title
        {
            get { return "Offsite backup"; }
        }
        public override string Description
        {
            get { return "Choose offsite storages where you want to upload your backups"; }
        }
        public override SpecialButtonDesc SpecialButton
        {
            get
            {
                // A new descriptor is built on each read; its action calls AddNewFtpServer on the
                // view.
                return new SpecialButtonDesc { Text = "Add FTP Server...", Action = () => _View.AddNewFtpServer() };
            }
        }
        public BaseUploadPageModel(IUploadWizardData data, UserControl content)
            :base(content)
        {
            _Data = data;
            // The content must be an UploadPageView, or this cast throws.
            _View = (UploadPageView) Content;
            // Location edits raised by the view are saved through oView_NeedRefresh.
            _View.NeedRefresh += oView_NeedRefresh;
        }
        public override bool LongLoad { get { return true; } }
        public override void Load(IWizardInformer informer)
        {
            if (!_WasLoaded)
            {
                // Settings are fetched on the calling thread; only the view work goes through
                // ThreadGuiWorker to the parent form.
                _Data.GetUploadSettings();                
                ThreadGuiWorker.Invoke(Content.ParentForm, () => _View.LoadContent());
                _WasLoaded = true;
            }
            else
            {
                // Later visits keep the loaded content and only update the encryption display.
                ThreadGuiWorker.Invoke(Content.ParentForm, () => _View.SetAlreadyEncrypted());
            }
        }
        /// <summary>
        /// Always passes here; the checks live in ValidateBody.
        /// </summary>
        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

        /// <summary>
        /// Returns the first problem found as a message, or an empty string when every check
        /// passes.
        /// </summary>
        protected string ValidateBodyString()
        {
            var agentWrapper = _Data.SqlServerActor.Agent;
            // Only checked locations validate their inputs, and the first non-empty message ends
            // the whole check.
            foreach (ILocationItem provider in _View.listLocations.Items)
            {
				if (provider.CheckedState)
				{
					string message = provider.ValidateData();
					if (!String.IsNullOrEmpty(message))
					{
						return message; 
					}
				}	
            }

            //Passphrase
            bool haveWebStorage = false;
            bool haveAnyData = false;
            // Starts from the wizard's passphrase. Any active SQL Cloud location with on-the-fly
            // encryption and a non-empty passphrase overrides it, and the last such location in
            // the list wins.
            string passphrase = _Data.Passphrase;
            foreach (var location in _Data.UploadLocationData)
            {
                var state = (CommonStatus) location.Status;
                if (state == CommonStatus.Active)
                {
                    haveAnyData = true;
                    var fileServer = location as SqlCloudTaskInfo;
                    if (fileServer != null)
                    {
                        haveWebStorage = true;
                        var sqlCloud = (SqlCloudTaskInfo) location;
                        if (sqlCloud.EncryptOnFly && !String.IsNullOrEmpty(sqlCloud.Passphrase))
                        {
                            passphrase = sqlCloud.Passphrase;
                        }
                    }
                }
            }
            // Quotas are checked only when at least one location is active.
            if (haveAnyData)
            {
                string validateQuotas = _Data.ValidateUploadQuotas();
                if (!String.IsNullOrEmpty(validateQuotas))
                {
                    return validateQuotas;
                }
            }
            if (haveWebStorage)
            {

                // The agent receives a Base64 hash of the passphrase, not the passphrase itself.
                string passphraseRes = Convert.ToBase64String(StorageInfo.GetHashOfPassphrase(passphrase));
                string actorName = _Data.SqlServerActor.SqlServerInfo.Name;
                var dbWithProblem = new List<string>();
                // Each database is tested with the same hash and compression setting; an error
                // from any test ends the check with that error.
                foreach (string databaseName in _Data.GetDatabaseNames())
                {
                    ServiceQueryResult<bool> result =
                        agentWrapper.QueryExecutor.TestDbUploadPossibility(actorName, databaseName, passphraseRes,
                                                                         _Data.Compress);
                    if (!String.IsNullOrEmpty(result.Error))
                    {
						return result.Error;
                    }
                    // A false result means existing backups of that database do not match these
                    // settings.
                    if (!result.Value)
                    {
                        dbWithProblem.Add(databaseName);
                    }
                }
                if (dbWithProblem.Count > 0)
                {
                    string dbNames;
                    // Up to three names are listed in full. For four or more, two are named and
                    // the rest counted: A, B, C and D give "A, B and 2 more".
                    switch (dbWithProblem.Count)
                    {
                        case 1:
                            dbNames = String.Format("{0} database", dbWithProblem[0]);
                            break;
                        case 2:
                            dbNames = String.Format("{0} and {1} databases", dbWithProblem[0], dbWithProblem[1]);
                            break;
                        case 3:
                            dbNames = String.Format("{0}, {1} and {2} databases", dbWithProblem[0], dbWithProblem[1],
                                                    dbWithProblem[2]);
                            break;
                        default:
                            dbNames = String.Format("{0}, {1} and {2} more", dbWithProblem[0], dbWithProblem[1],
                                                    dbWithProblem.Count - 2);
                            break;
                    }
                    
                    // The singular wording is used only for exactly one database.
                    string dbArg = dbWithProblem.Count == 1 ? "this database": "these databases";
                    return
                        String.Format(
                            "There are backups of the {0} exist in the SQL Cloud Backup web storage. You must specify the same passphrase and compression settings to continue upload {1} or delete the existing backups from the web storage.",
                            dbNames, dbArg);
                }
            }
            return String.Empty;
        }

        protected bool ValidateBody(IWizardInformer informer)
        {
			string body = ValidateBodyString();
        	// A non-empty message is shown, and the Azure check is skipped.
        	if (!String.IsNullOrEmpty(body))
        	{
        		informer.ShowInformation(body);
        		return false;
        	}

            // Scans again for an active SQL Cloud location; the first one found is enough.
            bool haveWebStorage = false;
            foreach (var location in _Data.UploadLocationData)
            {
                var state = (CommonStatus)location.Status;
                if (state == CommonStatus.Active)
                {
                    var fileServer = location as SqlCloudTaskInfo;
                    if (fileServer != null)
                    {
                        haveWebStorage = true;
                        break;
                    }
                }
            }
            // The Azure region check applies only when web storage is in use.
            if (haveWebStorage && !CheckAzureUploadConfiguration(_Data, informer))
            {
                return false;
            }
            return true;
        }

        private void oView_NeedRefresh(object sender, UploadPageView.UploadLocationEventArgs e)
        {
            // The view's parent form must implement IWizardInformer, or this cast throws.
            var informer = (IWizardInformer)_View.ParentForm;
            informer.ShowProgress();
            // The executor is obtained on the calling thread, and the save runs inside the
            // background action.
            var oQueryExecutor = _Data.GetQueryExecutor();
            Func<ServiceQueryResult> action = () =>
            {
                var saveResult = oQueryExecutor.SaveUploadLocation(e.Info);                
                if (!String.IsNullOrEmpty(saveResult.Error))
                {
                    return saveResult;
                }
                // Cleared only after a successful save, so DoAction's Load call fetches the
                // settings again and rebuilds the view.
                _WasLoaded = false;

                return new ServiceQueryResult();
            };

            DoAction(oQueryExecutor, action);
        }
        /// <summary>
        /// Runs the action on a new background thread. On success it calls Load and then hides the
        /// progress; on an error result or an exception it hides the progress and shows the
        /// message.
        /// </summary>
        private void DoAction(IServiceManager_10 serviceManager, Func<ServiceQueryResult> action)
        {
            var thread = ThreadWorker.CreateBackgroundThread(() =>
            {
                var informer = (IWizardInformer)_View.ParentForm;
                try
                {
                    ServiceQueryResult result = action.Invoke();
                    if (!String.IsNullOrEmpty(result.Error))
                    {
                        informer.HideInformer();
                        informer.ShowError(result.Error);
                    }
                    else
                    {
                        // Load runs before HideInformer, so the progress display stays up while
                        // the settings reload.
                        Load(informer);
                        informer.HideInformer();
                    }
                }
                catch (Exception ex)
                {
                    informer.HideInformer();
                    informer.ShowError(ex.Message);
                }
            });
            thread.Start();
        }
        
        /// <summary>
        /// Returns false only when an Azure-region agent has no storage id and the user either
        /// declines to choose one or leaves the options without a current storage. Without an
        /// active agent, nothing is checked and the result is true.
        /// </summary>
        public static bool CheckAzureUploadConfiguration(IUploadWizardData wizardData, IWizardInformer informer)
        {
            if (wizardData.SqlServerActor == null || wizardData.SqlServerActor.Agent == null || 
                wizardData.SqlServerActor.Agent.Status != AgentStatus.Active)
            {
                return true;
            }
            var info = wizardData.SqlServerActor.Agent.Features.Info;
            // An id of zero or below means no storage region has been chosen yet.
            if (info.AgentStorageType == StorageType.AzureWeu && info.AgentStorageId <=0)
            {
                bool doIt = informer.ShowYesNo("To continue you should select a web storage region. Do you want to do it now?");
                if (doIt)
                {
                    var form = wizardData.Env.ShowOptions(wizardData.SqlServerActor, TalreRix.GuiTool.TabbedDialogs.Options.AgentOptionTab.CloudStorage);
                    // The returned form is checked link by link; a missing form, tab or current
                    // storage counts as no choice.
                    if (form == null || form.CloudStorageTab == null || form.CloudStorageTab.CurrentStorage == null)
                    {
                        return false;
                    }
                    // The agent status is refreshed after a choice, and true is returned without
                    // reading the id again.
                    wizardData.SqlServerActor.Agent.RefreshStatus();
                }
                else
                {
                    return false;
                }
            }
            return true;

        }
    }
}
