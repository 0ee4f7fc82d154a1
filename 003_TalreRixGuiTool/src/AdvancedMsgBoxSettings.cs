using System.Windows.Forms;

namespace TalreRix.GuiTool
{
    /// <summary>
    /// A message box with buttons of its own captions; the first button is the default one.
    /// </summary>
    public class AdvancedMsgBoxSettings
    {
        public ButtonDescription[] Buttons;
        public MessageBoxIcon Icon;
    }
}
