using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms.UploadProviders
{
    /// <summary>
    /// Adds (location null) or edits an FTP upload location. The agent that will upload to it
    /// tests the connection: Test Connection shows its answer, and OK closes only once the test
    /// passed.
    /// </summary>
    public partial class FtpLocationForm : Form
    {
        private readonly FtpUploadStorage _Location;
        private readonly IServiceManager_10 _ServiceManager;

        public FtpLocationForm(FtpUploadStorage location, IServiceManager_10 serviceManager)
        {
            _Location = location ?? new FtpUploadStorage();
            _ServiceManager = serviceManager;
            InitializeComponent();
            textHost.Text = _Location.Host;
            upDownPort.Value = _Location.Port;
            textFolder.Text = _Location.Folder;
            textLogin.Text = _Location.Login;
            textPassword.Text = _Location.Password;
            buttonTest.Click += (s, e) => { if (TestConnection()) MsgBox.ShowInformation(this, "The connection to the FTP server succeeded."); };
            buttonOK.Click += (s, e) => { if (TestConnection()) DialogResult = DialogResult.OK; };
        }

        /// <summary>
        /// The location as entered, with the Id of the one edited.
        /// </summary>
        public FtpUploadStorage GetResult()
        {
            return new FtpUploadStorage
            {
                Id = _Location.Id,
                Host = textHost.Text.Trim(),
                Port = (int)upDownPort.Value,
                Folder = textFolder.Text.Trim(),
                Login = textLogin.Text,
                Password = textPassword.Text
            };
        }

        private bool TestConnection()
        {
            if (textHost.Text.Trim().Length == 0)
            {
                MsgBox.ShowError(this, "Please enter the FTP server's address.");
                return false;
            }
            Cursor = Cursors.WaitCursor;
            ServiceQueryResult result = _ServiceManager.TestUploadLocation(GetResult().PackInfo());
            Cursor = Cursors.Default;
            if (!String.IsNullOrEmpty(result.Error))
            {
                MsgBox.ShowError(this, result.Error);
                return false;
            }
            return true;
        }
    }
}
