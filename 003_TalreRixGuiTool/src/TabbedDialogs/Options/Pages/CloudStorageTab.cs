/*
 * Lets the user pick the cloud storage region kept in the shared CloudStorageTabData, either from
 * the drop-down list or by testing upload speed. UpdateView binds the data on its first call,
 * fills the list through DisplayData and only then links the handlers. RunTestSpeed shows
 * StorageSpeedTestForm and refills the list afterwards; in auto mode it then selects the region
 * with the highest UploadSpeed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.GuiTool.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.Options.Pages
{
    partial class CloudStorageTab
    {
        public CloudStorageTab()
        {
            InitializeComponent();
        }

        private void LinkHandlers()
        {
            comboStorages.SelectedIndexChanged += (s, e) => SelectNewStorage();
            // An empty array makes RunTestSpeed fall back to the region selected in the list.
            buttonTest.Click += (s, e) => RunTestSpeed(false, new CloudStorageInfo[0]);
            buttonAutoSelect.Click += (s, e) => RunTestSpeedAll();
        }

        private void SelectNewStorage()
        {
            _Data.CurrentStorage = comboStorages.SelectedItem as CloudStorageInfo;
            buttonTest.Enabled = _Data.CurrentStorage != null;
        }

        private void DisplayData()
        {
            // With no storage list, nothing is shown and both buttons keep their designer state.
            if (_Data.StorageList != null)
            {
                comboStorages.Items.Clear();
                comboStorages.Items.AddRange(_Data.StorageList);
                comboStorages.SelectedItem = _Data.CurrentStorage;
                buttonTest.Enabled = _Data.CurrentStorage != null;
                buttonAutoSelect.Enabled = _Data.StorageList != null && _Data.StorageList.Length>0;
            }

        }


        void RunTestSpeed(bool autoClose, params CloudStorageInfo[] storages)
        {
            if (storages == null || storages.Length == 0)
            {
                if (comboStorages.SelectedItem == null)
                {
                    MsgBox.ShowInformation(this, "Please specify a storage region.");
                    return;
                }
                storages = new CloudStorageInfo[]{(comboStorages.SelectedItem as CloudStorageInfo)};
            }

            using(StorageSpeedTestForm dlg = new StorageSpeedTestForm(_Data.SpeedTestWrapper, autoClose, storages))
                dlg.ShowDialog();

            // The selection is read before the list is cleared, because clearing drops it.
            int selectedIndex = comboStorages.SelectedIndex;

            comboStorages.Items.Clear();
            comboStorages.Items.AddRange(_Data.StorageList);

            if (autoClose)
            {
                // Only a strictly faster region wins, so ties keep the first one and all speeds at
                // 0 keep the previous selection; speeds 120, 340, 340 select index 1.
                int speed = 0;
                for (int i = 0; i < _Data.StorageList.Length; i++)
                {
                    CloudStorageInfo cs = _Data.StorageList[i] as CloudStorageInfo;
                    if (cs.UploadSpeed > speed)
                    {
                        selectedIndex = i;
                        speed = cs.UploadSpeed;
                    }
                }

            }

            comboStorages.SelectedIndex = selectedIndex;
        }

        void RunTestSpeedAll()
        {
            // Every listed region is tested, in list order.
            CloudStorageInfo[] storages = new CloudStorageInfo[comboStorages.Items.Count];
            for (int i = 0; i < comboStorages.Items.Count; i++)
                storages[i] = comboStorages.Items[i] as CloudStorageInfo;
            RunTestSpeed(true, storages);
        }

        #region IOptionsTabView Members

        public void UpdateView(OptionsFormData data)
        {
            bool init = false;
            if (_Data == null)
            {
                _Data = data.CloudStorageTab;
                _Server = data.Model.Server;
                init = true;
            }

            DisplayData();

            // Handlers are linked after the first DisplayData, so that initial fill does not run
            // SelectNewStorage.
            if (init)
                LinkHandlers();
        }
        #endregion
    }
}
