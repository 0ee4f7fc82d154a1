using System.Windows.Forms;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.TabbedDialogs.RevDetails.Views
{
    /// <summary>
    /// The Restoring Log tab: the restore logs of the revision, as the agent has written them so
    /// far.
    /// </summary>
    internal partial class RevRestoringLogView : UserControl
    {
        public RevRestoringLogView()
        {
            InitializeComponent();
        }

        public string LogText
        {
            get { return textLog.Text; }
        }

        /// <summary>
        /// Called from the page's load thread and from its polling timer.
        /// </summary>
        public void UpdateView(string text)
        {
            ThreadGuiWorker.Invoke(this, () => { textLog.Text = text; });
        }
    }
}
