/*
 * Loads and shows the backup summary for one revision. On the first Load it asks the query
 * executor held by the log data for the view details. It fetches the upload locations only when
 * the details contain a revision, then passes both to the view. An error from either call is shown
 * through the informer and stops the load before the view is updated.
 */
using System;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.TabbedDialogs.RevDetails.Views;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Models
{
    internal class BackupDetailsModel : BaseTabbedPageModel
    {
        private readonly BackupDetailsView View;
        private readonly RevRestoringLogData Data;
        /// <summary>
        /// Set before any query runs, so later Load calls return at once even if the first attempt
        /// failed or found no executor.
        /// </summary>
        private bool _WasLoaded;
        
        public override string Title
        {
            get { return "Backup Summary"; }
        }

        public override bool ButtonOkVisible
        {
            get { return false; }
        }

        public override string ButtonCancelText
        {
            get { return "OK"; }
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public BackupDetailsModel(BackupDetailsView view, RevRestoringLogData data) : base(view)
        {
            View = view;
            Data = data;
        }

        public override void Load(IWizardInformer informer)
        {
            if (_WasLoaded)
                return;

            _WasLoaded = true;
            
            var service = Data.QueryExecutor;
            if (service == null)
                return;

            var result = service.GetInfoForViewDetails(Data.Filename, Data.RevisionId);

            if (!String.IsNullOrEmpty(result.Error))
            {
                informer.ShowError(result.Error);
                return;
            }

            // Stays null when the details have no revision, so UpdateView then receives null
            // locations.
            UploadLocationInfo[] locations = null;
            if (result.Value.Revision != null)
            {
                var locationsResult = service.GetUploadLocations();

                if (!String.IsNullOrEmpty(locationsResult.Error))
                {
                    informer.ShowError(locationsResult.Error);
                    return;
                }

                locations = locationsResult.Value;
            }

            View.UpdateView(result.Value, locations);
        }
    }
}
