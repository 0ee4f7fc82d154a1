using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
    /// <summary>
    /// A node of the cloud page's tri-state tree (TriStateTreeView, which the first commit also
    /// names ThreeStateTreeView there).
    /// </summary>
    public class ThreeStateTreeNode : TreeNode
    {
        public ThreeStateTreeNode(string text)
            : base(text)
        {
        }

        public void AddNode(TreeNode node)
        {
            Nodes.Add(node);
        }
    }
}
