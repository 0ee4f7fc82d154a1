/*
 * Storage region page. On load it fetches the storage list through the agent's query executor,
 * hands the list to the options' cloud storage tab and refreshes the view on the GUI thread. The
 * chosen region is read back through UpgrageToAzureData.SelectedStorageId, and Validate blocks
 * moving on until that id is positive. The list is fetched once per model, so later loads return
 * at once.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.UpgradeToAzure.Views;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Models
{
    internal class SelectStorageModel : WizardPageBaseModel
    {
        private readonly SelectStorageView _Content;
        private readonly UpgrageToAzureData _Data;
        /// <summary>
        /// Set only after a list result has been handed on, so a load that stops on a missing
        /// executor is tried again the next time the page loads.
        /// </summary>
        private bool _ListWasLoad;

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "TalreRix.GuiTool.Wizards.UpgradeToAzure.Views.SelectStorageView.#ctor(TalreRix.GuiTool.Wizards.UpgradeToAzure.UpgrageToAzureData)")]
        public SelectStorageModel(UpgrageToAzureData data, SelectStorageView content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title
        {
            get { return "Storage Region"; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override int Key
        {
            get { return WizardPage.StorageSelection.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return WizardPage.Introduction.GetHashCode(); }
        }

        public override int NextPageKey
        {
            get { return WizardPage.Confirmation.GetHashCode(); }
        }

        public override bool Validate(IWizardInformer informer)
        {
            // SelectedStorageId is 0 when the options, the tab or its current storage is null, so
            // having no selection fails here.
            if (_Data.SelectedStorageId <= 0)
            {
                informer.ShowInformation("Please select a storage region.");
                return false;
            }

            return true;
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            if (_ListWasLoad) return;

            // GetQueryExecutor returns null when the agent cannot execute queries, and the load
            // then stops without counting as loaded.
            var oExecutor = _Data.GetQueryExecutor();
            if (oExecutor == null)
            {
                informer.ShowError("The agent is not accessible.");
                return;
            }

            var storageListResult = oExecutor.GetStorageList();

            // The error is shown, but the load goes on: the result's Value is still passed to the
            // tab and the list counts as loaded.
            if (!string.IsNullOrEmpty(storageListResult.Error))
            {
                var errorMsg = "Error 301:\r\n" + storageListResult.Error;
                informer.ShowError(errorMsg);
            }

            _Data.Options.CloudStorageTab.SetData(storageListResult.Value);

            ThreadGuiWorker.Invoke(Content.ParentForm, () => { _Content.UpdateView(); });
            _ListWasLoad = true;
        }
    }
}
