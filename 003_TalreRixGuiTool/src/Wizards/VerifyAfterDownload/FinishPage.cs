/*
 * Shows the shared data's ErrorMessage, or a message that the downloaded backup is valid when
 * ErrorMessage is null or empty.
 */
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    /// <summary>
    /// The verification's outcome: valid, or why not.
    /// </summary>
    internal class FinishPage : SimpleTextPage
    {
        private readonly VerifyAfterDownloadData _Data;

        public FinishPage(VerifyAfterDownloadData data)
        {
            _Data = data;
        }

        public void LoadContent()
        {
            UpdateView(string.IsNullOrEmpty(_Data.ErrorMessage) ? "The downloaded backup is valid." : _Data.ErrorMessage);
        }
    }
}
