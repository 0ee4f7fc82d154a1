/*
 * Describes the backup to verify from the shared data and collects its passphrase, copying every
 * edit of the box straight into the data's PassPhrase.
 */
using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    /// <summary>
    /// The file to verify, and its passphrase when the file is encrypted.
    /// </summary>
    internal partial class StartPage : UserControl
    {
        private readonly VerifyAfterDownloadData _Data;

        public StartPage(VerifyAfterDownloadData data)
        {
            _Data = data;
            InitializeComponent();
        }

        public void LoadContent()
        {
            labelFile.Text = string.Format("The {0} backup of the {1} database on {2}:\r\n{3}", _Data.Encrypted ? "encrypted" : "unencrypted",
                _Data.DatabaseName, _Data.SqlServerName, _Data.FileName);
            // The passphrase label and box are visible only when the file is encrypted.
            labelPassphrase.Visible = textPassphrase.Visible = _Data.Encrypted;
            // A null passphrase is shown as empty. Assigning Text can raise TextChanged, which
            // writes the box's value back into PassPhrase.
            textPassphrase.Text = _Data.PassPhrase ?? string.Empty;
        }

        private void textPassphrase_TextChanged(object sender, EventArgs e)
        {
            _Data.PassPhrase = textPassphrase.Text;
        }
    }
}
