using System;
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
