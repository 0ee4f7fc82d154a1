using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    /// <summary>
    /// Where the files go (their original paths, or a folder of the agent's computer), the
    /// passphrase they were encrypted with, and what becomes of a file that is there already.
    /// </summary>
    internal partial class FileSetDestinationView : UserControl
    {
        public FileSetDestinationView(DownloadFilesWizardData data)
        {
            InitializeComponent();
            radioOriginal.Checked = data.RestoreToOriginalPaths;
            radioFolder.Checked = !data.RestoreToOriginalPaths;
            textFolder.Enabled = radioFolder.Checked;
            radioKeep.Checked = data.OverwriteFilesMode == OverwriteFilesVariant.KeepExisting;
            radioFolder.CheckedChanged += (s, e) =>
            {
                data.RestoreToOriginalPaths = !radioFolder.Checked;
                textFolder.Enabled = radioFolder.Checked;
            };
            textFolder.TextChanged += (s, e) => data.TargetPath = textFolder.Text.Trim();
            textPassphrase.TextChanged += (s, e) => data.Passphrase = textPassphrase.Text;
            radioKeep.CheckedChanged += (s, e) => data.OverwriteFilesMode = radioKeep.Checked ? OverwriteFilesVariant.KeepExisting : OverwriteFilesVariant.Overwrite;
        }
    }
}
