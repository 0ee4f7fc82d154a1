/*
 * Edits the restore parameters for an FTP source: the FTP location, the database list, the
 * passphrase and the local folder that downloads are saved to. UpdateView rebuilds the drop-down
 * from the wizard data's FTP locations and reselects the saved location by Id. Apply reads the
 * selection back and stores both its Id and its display text. All values sit in the wizard data
 * shared with the other views, so they survive moves between pages.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// The agent's FTP server the revisions are read from, the databases to restore, their
    /// passphrase, and the agent's folder they are downloaded to.
    /// </summary>
    internal class SourceTypeFtpView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal ComboBox comboLocations;
        internal TextBox textDatabases;
        internal TextBox textPassphrase;
        internal TextBox textDownloadFolder;
        internal Button buttonBrowse;

        public SourceTypeFtpView(ScheduleRestoreWizardData data, WizardModelBase wizard)
        {
            _Data = data;
            InitializeComponent();
            textPassphrase.UseSystemPasswordChar = !RegistryWorker.Instance.InternalVariables.ShowPasswords;
            buttonBrowse.Click += (s, e) =>
            {
                var folder = _Data.SelectFolderForWrite(ParentForm, "Target Download Folder", false, textDownloadFolder.Text);
                if (!string.IsNullOrEmpty(folder))
                    textDownloadFolder.Text = folder;
            };
        }

        private void InitializeComponent()
        {
            comboLocations = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 18), Name = "comboLocations", Size = new Size(398, 21) };
            textDatabases = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 68), Name = "textDatabases", Size = new Size(398, 21) };
            textPassphrase = new TextBox { Location = new Point(0, 118), Name = "textPassphrase", Size = new Size(170, 21) };
            textDownloadFolder = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 168), Name = "textDownloadFolder", Size = new Size(360, 21) };
            buttonBrowse = new Button { Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(366, 166), Name = "buttonBrowse", Size = new Size(32, 23), Text = "..." };
            SuspendLayout();
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 0), Text = "FTP server (Agent > FTP Servers... adds one):" });
            Controls.Add(comboLocations);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 50), Text = "Databases to restore (separated by commas; empty: all):" });
            Controls.Add(textDatabases);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 100), Text = "Passphrase of the backups:" });
            Controls.Add(textPassphrase);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 150), Text = "Where to save downloaded backups:" });
            Controls.Add(textDownloadFolder);
            Controls.Add(buttonBrowse);
            Font = new Font("Tahoma", 8.25F);
            Name = "SourceTypeFtpView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            comboLocations.Items.Clear();
            // A null location list is treated as empty, which leaves the drop-down blank.
            foreach (var location in _Data.FtpLocations ?? new UploadLocationInfo[0])
                comboLocations.Items.Add(new ScheduleRestoreWizardData.FtpLocationItem(location));
            // FirstOrDefault gives null when no item has the saved Id, and then nothing is
            // selected.
            comboLocations.SelectedItem = comboLocations.Items.Cast<ScheduleRestoreWizardData.FtpLocationItem>().FirstOrDefault(x => x.Location.Id == _Data.Parameters.FtpLocationId);
            // With no match, the first server is chosen whenever there is one. As a result, Apply
            // stores Id 0 and an empty SourceFolder only when the list is empty.
            if (comboLocations.SelectedIndex < 0 && comboLocations.Items.Count > 0)
                comboLocations.SelectedIndex = 0;
            textDatabases.Text = string.Join(", ", _Data.Parameters.Databases);
            textPassphrase.Text = _Data.Parameters.Passphrase;
            // An empty saved download folder is shown as the scheduled-restore root folder from
            // DirLocator, and Apply then stores that folder.
            textDownloadFolder.Text = string.IsNullOrEmpty(_Data.Parameters.DownloadTargetFolder) ? SharedLocalBLL.DirLocator.GetScheduledRestoreRootFolder() : _Data.Parameters.DownloadTargetFolder;
        }

        public void Apply()
        {
            var item = comboLocations.SelectedItem as ScheduleRestoreWizardData.FtpLocationItem;
            _Data.Parameters.FtpLocationId = item == null ? 0 : item.Location.Id;
            // For an FTP source, SourceFolder holds the location item's display text, so one field
            // serves both folder and FTP sources.
            _Data.Parameters.SourceFolder = item == null ? string.Empty : item.ToString();
            _Data.Parameters.Databases = ScheduleRestoreWizardData.SplitNames(textDatabases.Text);
            _Data.Parameters.Passphrase = textPassphrase.Text.Trim();
            _Data.Parameters.DownloadTargetFolder = textDownloadFolder.Text.Trim();
        }
    }
}
