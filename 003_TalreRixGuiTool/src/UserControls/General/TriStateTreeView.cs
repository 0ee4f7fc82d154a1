using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
    /// <summary>
    /// A tree whose check boxes act on whole branches: checking or unchecking a node does the
    /// same to all below it, and a node that comes into a checked branch is checked. In the
    /// Installer style a node is checked, too, once all its children are, and unchecked once one
    /// of them is not.
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        public enum TriStateStyles
        {
            Standard,
            Installer
        }

        private bool _Updating;

        public TriStateStyles TriStateStyleProperty { get; set; }

        /// <summary>
        /// Gives the nodes under each root the check of their root.
        /// </summary>
        public void UpdateRootNodes()
        {
            foreach (TreeNode node in Nodes)
                CheckBranch(node, node.Checked);
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (_Updating)
                return;
            _Updating = true;
            try
            {
                CheckBranch(e.Node, e.Node.Checked);
                if (TriStateStyleProperty == TriStateStyles.Installer)
                    for (var parent = e.Node.Parent; parent != null; parent = parent.Parent)
                    {
                        bool all = true;
                        foreach (TreeNode child in parent.Nodes)
                            all &= child.Checked;
                        parent.Checked = all;
                    }
            }
            finally
            {
                _Updating = false;
            }
        }

        /// <summary>
        /// Children loaded at the expansion of a checked node are checked.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node.Checked)
                CheckBranch(e.Node, true);
        }

        private void CheckBranch(TreeNode node, bool check)
        {
            bool updating = _Updating;
            _Updating = true;
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = check;
                CheckBranch(child, check);
            }
            _Updating = updating;
        }
    }
}
