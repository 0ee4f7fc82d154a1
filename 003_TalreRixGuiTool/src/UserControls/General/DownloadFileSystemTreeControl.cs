/*
 * Shows an agent's drives, folders and files as a checkbox tree and lets callers read back what is
 * checked. The items come from the service manager, and each level is loaded only when first
 * expanded. Init fetches the root level (folder id 0) and adds a DriveNode per item. Every drive
 * and folder node starts with a "..." placeholder child, and tree_BeforeExpand replaces it with
 * real children through LoadDirectory. Service queries run on a background thread while the UI
 * thread pumps messages until they finish. Init must run first; the getters then turn the checked
 * nodes into tree ids, paths or counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls.General
{
 using TalreRix.SharedLocalBLL;
 using TalreRix.SharedLocalBLL.DAL;
 using TalreRix.SharedLocalBLL.Utils;

    public partial class DownloadFileSystemTreeControl : UserControl
    {
        #region BaseFSNode

        /// <summary>
        /// Base of every node the control creates; it carries the service-side Id and TreeId, plus
        /// the Hidden flag that the DrawNode handler reads.
        /// </summary>
        abstract class BaseFSNode : TreeNode
        {
            public readonly int Id;
            public readonly string TreeId;
            public readonly bool Hidden;

            #region Class Members

            public BaseFSNode(string name, int id, string treeId, bool hidden)
            {
                // Trailing backslashes are stripped, so a drive reported as "C:\" gets Name and
                // Text "C:". With the tree's "\" PathSeparator, FullPath then gives "C:\Data"
                // rather than "C:\\Data".
                Name = name.TrimEnd('\\');
                Text = name.TrimEnd('\\');
                Id = id;
                TreeId = treeId;
                Hidden = hidden;
            }

            #endregion

            /// <summary>
            /// Returns semicolon-terminated entries for this subtree. A checked node stops the walk
            /// and lists itself, so its checked descendants are not listed separately. An unchecked
            /// node returns its children's results joined together.
            /// </summary>
            public string GetListCheckedItems(DownloadFilePropertyType property)
            {
                string list = string.Empty;

                if (this.Checked)
                {
                    // A checked node whose only child is a checked BaseFSNode defers to that
                    // child. For a checked "C:" holding just a checked folder "Data", Path gives
                    // "C:\Data;" instead of "C:;". An unloaded folder's only child is the plain
                    // "..." placeholder, so the cast gives null and the folder lists itself.
                    if (this.Nodes.Count == 1)
                    {
                        var child = this.Nodes[0] as BaseFSNode;
                        if (child != null && child.Checked)
                            return child.GetListCheckedItems(property);
                    }

                    switch (property)
                    {
                        case DownloadFilePropertyType.TreeId:
                            list = TreeId + ";";
                            break;

                        case DownloadFilePropertyType.Path:
                            list = FullPath + ";";
                            break;
                        // Any property value other than TreeId or Path throws
                        // NotSupportedException.
                        default:
                            throw new NotSupportedException(property.ToString());
                    }
                    return list;
                }

                foreach (TreeNode node in this.Nodes)
                {
                    var child = node as BaseFSNode;
                    if (child != null)
                        list += child.GetListCheckedItems(property);
                }

                return list;
            }
        }

        #endregion

        #region FSNode

        /// <summary>
        /// Expandable node (drive or folder) that keeps the service manager and agent id so it can
        /// fetch its own children on demand.
        /// </summary>
        abstract class FSNode : BaseFSNode
        {
            #region Class MEmbers

            IServiceManager_10 _fsManager;
            private Guid _AgentId;

            public FSNode(IServiceManager_10 fsManager, Guid agentId, string name, int id, string treeId, bool hidden)
                : base(name, id, treeId, hidden)
            {
                _fsManager = fsManager;
                _AgentId = agentId;
                // The placeholder makes the tree show an expand arrow before the contents are
                // known; tree_BeforeExpand removes it before LoadDirectory runs.
                Nodes.Add("...");
            }

            #endregion

            public bool Loaded { get; private set; }

            /// <summary>
            /// Fetches this folder's children by Id, adds a DirectoryNode or FileNode for each,
            /// sets Loaded and returns an empty string. This also holds when the service returns no
            /// items. On a service error it returns the error text, adds nothing and leaves Loaded
            /// false.
            /// </summary>
            public string LoadDirectory()
            {
                ServiceQueryResult<TransFileSystemItem[]> folderResult = null;

                // The UI thread pumps messages with Application.DoEvents until the worker ends.
                // This keeps the window responsive, but other UI events, further expands among
                // them, can run before this method returns.
                var thread = ThreadWorker.CreateBackgroundThread(
                    delegate()
                    {
                        folderResult = _fsManager.GetFolderContentFromUms(_AgentId, this.Id, false);
                    }
                );
                thread.Start();
                while (thread.IsAlive) Application.DoEvents();

                if (!string.IsNullOrEmpty(folderResult.Error))
                    return folderResult.Error;

                if (folderResult.Value != null)
                {
                    foreach (var i in folderResult.Value)
                    {
                        // Only items typed exactly Folder become expandable DirectoryNodes; every
                        // other type is added as a leaf FileNode.
                        if (i.Type == TransFileSystemItemType.Folder)
                        {
                            var dir = new DirectoryNode(_fsManager, _AgentId, i.Name, i.Id, i.TreeId, i.Hidden);
                            Nodes.Add(dir);
                        }
                        else
                        {
                            var file = new FileNode(i.Name, i.Id, i.TreeId, i.Hidden);
                            Nodes.Add(file);
                        }
                    }
                }

                this.Loaded = true;
                return string.Empty;
            }
        }

        #endregion FSNode

        /// <summary>
        /// In Disk type node Node.Name keeps drive name without trailing slash.
        /// </summary>
        class DriveNode : FSNode
        {
            #region Class Members

            public DriveNode(IServiceManager_10 fsManager, Guid agentId, string name, int id, string treeId)
                : base(fsManager, agentId, name, id, treeId, false)
            {
                ImageIndex = 0;
                SelectedImageIndex = 0;
            }

            #endregion Class Members
        }

        /// <summary>
        /// In Directory type node Node.Name keeps directory name without trailing slash.
        /// </summary>
        class DirectoryNode : FSNode
        {
            #region Class Members

            public DirectoryNode(TalreRix.SharedLocalBLL.IServiceManager_10 fsManager, Guid agentId, string name, int id, string treeId, bool hidden)
                : base(fsManager, agentId, name, id, treeId, hidden)
            {
                ImageIndex = 1;
                SelectedImageIndex = 1;
            }

            #endregion Class Members

            /// <summary>
            /// Uses image 3 ("folder.png") when expanded and image 1 ("folder_closed.png") when
            /// collapsed; the AfterExpand and AfterCollapse handlers call it.
            /// </summary>
            internal void UpdateImage()
            {
                ImageIndex = SelectedImageIndex = IsExpanded ? 3 : 1;
            }
        }

        class FileNode : BaseFSNode
        {
            #region Class Members

            public FileNode(string name, int id, string treeId, bool hidden)
                : base(name, id, treeId, hidden)
            {
                ImageIndex = 2;
                SelectedImageIndex = 2;
            }

            #endregion Class Members
        }

        public DownloadFileSystemTreeControl()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            tree.CheckBoxes = true;
            // Replaces the Standard style set in InitializeComponent.
            tree.TriStateStyleProperty = TriStateTreeView.TriStateStyles.Installer;
            // FullPath, which GetListCheckedItems uses for the Path property, joins node texts
            // with this separator.
            tree.PathSeparator = "\\";
            tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
            tree.AfterExpand += (s, e) => { this.UpdateDirectoryNodeImage(e.Node); };
            tree.AfterCollapse += (s, e) => { this.UpdateDirectoryNodeImage(e.Node); };
            tree.MouseDown += (s, e) =>
            {
                // Allow opening context menu on right-click in non-selected node.
                tree.SelectedNode = tree.GetNodeAt(e.Location);
            };

            // Owner-drawn text lets the DrawNode handler paint hidden items in the gray text
            // color; all other nodes use default drawing.
            tree.DrawMode = TreeViewDrawMode.OwnerDrawText;

            tree.DrawNode += (s, e) =>
            {
                var n = e.Node as BaseFSNode;
                if (n == null || !n.Hidden)
                    e.DrawDefault = true;
                else
                {
                    e.DrawDefault = false;
                    e.Graphics.DrawString(e.Node.Text, tree.Font, SystemBrushes.GrayText, e.Bounds);
                }
            };
        }

        private void UpdateDirectoryNodeImage(TreeNode node)
        {
            var n = node as DirectoryNode;
            if (n == null)
                return;

            n.UpdateImage();
        }

        /// <summary>
        /// Lazy loading on the first expand of a drive or folder. On failure it shows the error,
        /// puts the placeholder back and cancels the expand, so Loaded stays false and the next
        /// expand tries again.
        /// </summary>
        void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            lock(this)
            {
                var node = e.Node as FileNode;
                if (node != null)
                    return;

                // Apart from the childless "..." placeholders, the control adds only FileNodes and
                // FSNodes, so this cast holds for any node that can be expanded.
                var i = (FSNode)e.Node;
                if (!i.Loaded)
                {
                    // The placeholder is removed first so the loaded children are not listed after
                    // it.
                    i.Nodes[0].Remove();

                    var res = i.LoadDirectory();
                    if (!string.IsNullOrEmpty(res))
                    {
                        MsgBox.ShowError(this.ParentForm, res);
                        i.Nodes.Add("...");
                        e.Cancel = true;
                    }
                }
            }            
        }

        /// <summary>
        /// Rebuilds the tree for one agent by clearing all nodes and adding a DriveNode for each
        /// root item returned. On a query error it shows the message and leaves the tree empty.
        /// </summary>
        public void Init(IServiceManager_10 fsManager, Guid agentId)
        {
            _FSManager = fsManager;

            tree.Nodes.Clear();

            ServiceQueryResult<TransFileSystemItem[]> drivesResult = null;
            var thread = ThreadWorker.CreateBackgroundThread(
                delegate()
                {
                    // Only this root query passes _ShowDeleted; LoadDirectory passes false for
                    // deeper levels.
                    drivesResult = fsManager.GetFolderContentFromUms(agentId, 0, _ShowDeleted);
                }
            );
            thread.Start();
            while (thread.IsAlive) Application.DoEvents();

            if (!string.IsNullOrEmpty(drivesResult.Error))
            {
                MsgBox.ShowError(this, drivesResult.Error);
                return;
            }

            tree.BeginUpdate();

            if (drivesResult.Value != null)
            {
                foreach (var i in drivesResult.Value)
                {
                    var dn = new DriveNode(fsManager, agentId, i.Name, i.Id, i.TreeId);
                    tree.Nodes.Add(dn);
                }
            }

            tree.UpdateRootNodes();
            tree.EndUpdate();
        }

        /// <summary>
        /// Joins the results of all roots and splits them on ';', dropping empty entries, so
        /// nothing checked gives an empty array. Each root must be a BaseFSNode, or the foreach
        /// cast throws.
        /// </summary>
        public string[] GetListCheckedItems(DownloadFilePropertyType property)
        {
            String list = String.Empty;

            foreach (BaseFSNode n in tree.Nodes)
                list += n.GetListCheckedItems(property);

            return list.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        IServiceManager_10 _FSManager;
        bool _ShowDeleted;

        /// <summary>
        /// Counts the topmost checked drives and folders. A checked one counts once and its
        /// contents are not searched; an unchecked one is searched for checked subfolders, and
        /// files never count. Example: an unchecked "C:" holding a checked "Data" (with a checked
        /// "Logs" inside) and a checked "Temp" gives 2.
        /// </summary>
        internal int GetCheckedFoldersCount()
        {
            int checkedFoldersCount = 0;
            foreach (BaseFSNode node in tree.Nodes)
            {
                checkedFoldersCount += GetCheckedFoldersCount(node);
            }
            return checkedFoldersCount;
        }

        private int GetCheckedFoldersCount(TreeNode parentNode)
        {
            int checkedFoldersCount = 0;

            if (parentNode is DriveNode || parentNode is DirectoryNode)
            {
                if (parentNode.Checked)
                {
                    checkedFoldersCount++;
                }
                else
                {
                    foreach (TreeNode node in parentNode.Nodes)
                    {
                        checkedFoldersCount += GetCheckedFoldersCount(node);
                    }
                }
            }

            return checkedFoldersCount;
        }

        internal int GetCheckedFilesCount()
        {
            int checkedFoldersCount = 0;
            foreach (BaseFSNode node in tree.Nodes)
            {
                checkedFoldersCount += GetCheckedFilesCount(node);
            }
            return checkedFoldersCount;
        }

        /// <summary>
        /// Counts checked files with no checked drive or folder above them. A checked drive or
        /// folder returns 0 without looking inside, a checked file returns 1, and anything else
        /// sums its children. Example: an unchecked "C:" holding a checked "a.txt" and a checked
        /// "Data" that contains "b.txt" gives 1.
        /// </summary>
        private int GetCheckedFilesCount(TreeNode parentNode)
        {
            int checkedFilesCount = 0;

            if (parentNode.Checked)
            {
                if ((parentNode is DriveNode || parentNode is DirectoryNode))
                    return checkedFilesCount;

                if (parentNode is FileNode)
                {
                    checkedFilesCount++;
                    return checkedFilesCount;
                }
            }

            foreach (TreeNode node in parentNode.Nodes)
            {
                checkedFilesCount += GetCheckedFilesCount(node);
            }

            return checkedFilesCount;
        }
    }
}
