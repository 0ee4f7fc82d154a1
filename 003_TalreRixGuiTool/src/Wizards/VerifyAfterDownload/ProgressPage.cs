using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    /// <summary>
    /// Shown while the agent (or this process) verifies the file.
    /// </summary>
    internal class ProgressPage : SimpleTextPage
    {
        private readonly VerifyAfterDownloadData _Data;

        public ProgressPage(VerifyAfterDownloadData data)
        {
            _Data = data;
        }

        public void LoadContent()
        {
            UpdateView(string.Format("Verifying {0}...", _Data.FileName));
        }
    }
}
