/*
 * Shows the options' storage regions and writes each selection back to the options'
 * CurrentStorage. UpdateView refills the list, treating a null StorageList as empty, and then
 * re-selects the stored current storage.
 */
using System.Linq;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Views
{
    /// <summary>
    /// The account's storage regions; the one selected becomes the options' current storage.
    /// </summary>
    internal partial class SelectStorageView : UserControl
    {
        private readonly UpgrageToAzureData _Data;

        public SelectStorageView(UpgrageToAzureData data)
        {
            InitializeComponent();
            _Data = data;
            // Through "as", no selection or a non-CloudStorageInfo item sets CurrentStorage to
            // null.
            listStorages.SelectedIndexChanged += (s, e) => _Data.Options.CloudStorageTab.CurrentStorage = listStorages.SelectedItem as CloudStorageInfo;
        }

        public void UpdateView()
        {
            var tab = _Data.Options.CloudStorageTab;
            listStorages.Items.Clear();
            // AddRange takes object[], hence the Cast before ToArray.
            listStorages.Items.AddRange((tab.StorageList ?? new CloudStorageInfo[0]).Cast<object>().ToArray());
            listStorages.SelectedItem = tab.CurrentStorage;
        }
    }
}
