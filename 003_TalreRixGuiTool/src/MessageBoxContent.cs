using System.Windows.Forms;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// A message to show in a box: its text and the icon that tells its severity.
    /// </summary>
    public class MessageBoxContent
    {
        public readonly MessageBoxIcon Severity;
        public readonly string Text;

        public MessageBoxContent(MessageBoxIcon severity, string text)
        {
            Severity = severity;
            Text = text;
        }
    }
}
