using System.Windows.Forms;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// A button to add to a dialog: its caption and the result it closes the dialog with.
    /// </summary>
    public class ButtonDescription
    {
        public readonly DialogResult Result;
        public readonly string Text;

        public ButtonDescription(DialogResult result, string text)
        {
            Result = result;
            Text = text;
        }
    }
}
