/*
 * Swallows message 0x0203 by not passing it to TreeView's own handling, while every other message
 * goes through.
 */
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
    public class NoDoubleClickTreeView : TreeView
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0203) m.Msg = 0x0201;
            else base.WndProc(ref m);
        }
    }
}
