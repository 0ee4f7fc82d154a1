using System;
using System.Windows.Forms;
using TalreRix.ErrorReporter;
using TalreRix.ErrorReporter.Aer;

namespace TalreRix.GuiTool.Engine
{
    /// <summary>
    /// Sends an error report from the GUI: tells the user when the service refuses it, and closes
    /// the program afterwards when the error left it unusable.
    /// </summary>
    class GuiErrorReportSender : ErrorReportSender
    {
        private readonly bool _NeedExit;

        public GuiErrorReportSender(string serviceUrl, string applicationName, bool needExit)
            : base(serviceUrl, applicationName)
        {
            _NeedExit = needExit;
        }

        public override void SendReport(ErrorMessage message)
        {
            try
            {
                base.SendReport(message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The error report could not be sent: " + ex.Message, ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (_NeedExit)
                Application.Exit();
        }
    }
}
