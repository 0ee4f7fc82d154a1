/*
 * Shows one revision's backup record as plain text in a read-only text box. UpdateView builds the
 * whole text on the calling thread and passes only the final text-box assignment to
 * ThreadGuiWorker.Invoke. Each upload in the revision is matched by LocationId against the
 * locations passed in, to name where it went.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Views
{
    /// <summary>
    /// The Backup Summary tab: the backup file and the revision the agent backed up into it,
    /// with the upload locations it went to.
    /// </summary>
    internal partial class BackupDetailsView : UserControl
    {
        public BackupDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called from the page's load thread.
        /// </summary>
        public void UpdateView(RevViewDetailsInfo info, UploadLocationInfo[] locations)
        {
            var text = new StringBuilder();
            text.AppendLine("File: " + info.FileName);
            var rev = info.Revision;
            // With no Revision the text is just the file line and one note, and no revision field
            // is read.
            if (rev == null)
            {
                text.AppendLine("The agent keeps no backup details of this revision.");
            }
            else
            {
                text.AppendLine("Database: " + rev.Database);
                text.AppendLine("Backup type: " + rev.BackupType);
                text.AppendLine("Storage: " + rev.StorageType);
                // Converted to local time and formatted by DateTime's default ToString for the
                // current culture.
                text.AppendLine("Started: " + rev.StartCreateUtc.ToLocalTime());
                text.AppendLine("Status: " + rev.BackupStatus);
                text.AppendLine("Validation: " + rev.ValidationStatus);
                text.AppendLine("Backup size: " + rev.BackupSize);
                text.AppendLine("Revision size: " + rev.RevisionSize);
                foreach (var upload in rev.UploadLocations)
                {
                    // A null locations array counts as empty. With no match the line falls back to
                    // the id, e.g. LocationId 7 gives "Uploaded to location 7: <status>"; with
                    // duplicates the first match wins.
                    var location = (locations ?? new UploadLocationInfo[0]).FirstOrDefault(x => x.Id == upload.LocationId);
                    text.AppendLine(String.Format("Uploaded to {0}: {1}",
                        location == null ? "location " + upload.LocationId : location.Type.ToString(), upload.UploadStatus));
                }
            }
            // The text is complete before this point, so the GUI thread only sets it.
            ThreadGuiWorker.Invoke(this, () => { textDetails.Text = text.ToString(); });
        }
    }
}
