using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
    /// <summary>
    /// A node of a ThreeStateTreeView.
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
