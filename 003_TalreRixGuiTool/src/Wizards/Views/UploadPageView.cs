using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Forms.UploadProviders;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Views
{
    /// <summary>
    /// The upload page of a backup wizard: the agent's upload locations, each checked for the
    /// backup's revision to be queued for it; a new FTP server can be added.
    /// </summary>
    internal partial class UploadPageView : UserControl
    {
        public class UploadLocationEventArgs : EventArgs
        {
            public UploadLocationInfo Info;
        }

        /// <summary>
        /// A location to be saved by the agent, after which the page is loaded anew.
        /// </summary>
        public event EventHandler<UploadLocationEventArgs> NeedRefresh;

        private readonly IUploadWizardData _Data;

        public UploadPageView(IUploadWizardData data)
        {
            _Data = data;
            InitializeComponent();
            listLocations.ItemCheck += (s, e) => ((ILocationItem)listLocations.Items[e.Index]).CheckedState = e.NewValue == CheckState.Checked;
            listLocations.SelectedIndexChanged += (s, e) => ShowExpiration();
            checkExpire.CheckedChanged += (s, e) => ApplyExpiration();
            expirationPeriod.ValueChanged += (s, e) => ApplyExpiration();
            expirationPeriod.Init(true, 30, 1);
            // Mono draws no text in a NumericUpDown aligned right (the control's designer aligns them so).
            foreach (Control panel in expirationPeriod.Controls)
                foreach (var upDown in panel.Controls.OfType<NumericUpDown>())
                    upDown.TextAlign = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Set while the selected location's period is being shown, so that showing it doesn't
        /// write it back.
        /// </summary>
        private bool _ShowingExpiration;

        /// <summary>
        /// The selected location's expiration period (a month where it keeps its copies).
        /// </summary>
        private void ShowExpiration()
        {
            var item = listLocations.SelectedItem as UploadLocationItem;
            panelExpiration.Enabled = item != null;
            if (item == null)
                return;
            _ShowingExpiration = true;
            checkExpire.Checked = expirationPeriod.Enabled = item.Task.ExpireLength > 0;
            expirationPeriod.Init(true, item.Task.ExpireLength > 0 ? item.Task.ExpireLength : 30, 1);
            _ShowingExpiration = false;
        }

        /// <summary>
        /// The period shown becomes the selected location's: its days, or its full-backup sets
        /// where the control counts sets; unchecked, 0 (keep).
        /// </summary>
        private void ApplyExpiration()
        {
            expirationPeriod.Enabled = checkExpire.Checked;
            var item = listLocations.SelectedItem as ILocationItem;
            if (_ShowingExpiration || item == null)
                return;
            int sets = expirationPeriod.GetStoredBackupsetCount();
            item.InitExpirationControl(sets == 0, !checkExpire.Checked ? 0 : sets == 0 ? expirationPeriod.GetDays() : sets, 1);
        }

        public void LoadContent()
        {
            listLocations.Items.Clear();
            foreach (var task in _Data.UploadLocationData)
                listLocations.Items.Add(new UploadLocationItem(task), task.Status == CommonStatus.Active);
            labelInfo.Text = !string.IsNullOrEmpty(_Data.ErrorMessage) ? _Data.ErrorMessage
                : listLocations.Items.Count == 0 ? "The agent has no upload locations: the backup stays in its file. Add an FTP server to upload it there."
                : "Check the locations the backup is uploaded to once it is made.";
            SetAlreadyEncrypted();
        }

        public void SetAlreadyEncrypted()
        {
            foreach (ILocationItem item in listLocations.Items)
                item.SetAlreadyEncrypted(_Data.Encrypt, _Data.Passphrase);
        }

        public void AddNewFtpServer()
        {
            using (var form = new FtpLocationForm(null, _Data.GetQueryExecutor()))
            {
                if (form.ShowDialog(ParentForm) != DialogResult.OK || NeedRefresh == null)
                    return;
                NeedRefresh(this, new UploadLocationEventArgs { Info = ((BaseUploadStorage)form.GetResult()).PackInfo() });
            }
        }
    }
}
