using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
    /// <summary>
    /// The cloud page's tree of SQL Servers and their databases, with check boxes (ThreeStateTreeNode).
    /// </summary>
    public class ThreeStateTreeView : TreeView
    {
    }
}
