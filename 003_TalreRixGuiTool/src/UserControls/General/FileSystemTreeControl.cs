/*
 * Shows the fixed drives reported by the service manager as a checkbox tree whose folders are
 * loaded one level at a time. The checked paths can be read out and later restored. Init adds a
 * DriveNode per fixed drive, and every drive and folder starts with a "..." placeholder child that
 * tree_BeforeExpand replaces through LoadDirectory on first expand. Service queries run on a
 * background thread while the UI thread pumps messages. GetListCheckedItems gives a
 * semicolon-terminated path string. LoadPaths takes such a string and re-checks those nodes,
 * expanding each folder on the way and so loading it.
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

    public partial class FileSystemTreeControl : UserControl
    {
        #region BaseFSNode

        /// <summary>
        /// Base of all nodes the control creates; a hidden item gets the gray text color as its
        /// ForeColor.
        /// </summary>
        abstract class BaseFSNode : TreeNode
        {
            public bool Hidden { get; private set; }

            public BaseFSNode(string name, bool hidden)
            {
                // Trailing backslashes are stripped, so drive "C:\" becomes "C:". PopulateTreeView
                // depends on this, because it finds nodes by these Names using path segments split
                // on "\".
                Name = name.TrimEnd('\\');
                Text = name.TrimEnd('\\');
                this.Hidden = hidden;
                
                if (this.Hidden)
                    this.ForeColor = System.Drawing.SystemColors.GrayText;
            }

            /// <summary>
            /// Returns "path;" for a checked node without looking further down, otherwise its
            /// children's results joined together. Example: a checked "system32" under an unchecked
            /// "C:" and "Windows" gives "C:\Windows\system32;".
            /// </summary>
            public string GetListCheckedItems()
            {
                String list = String.Empty;

                if (this.Checked)
                {
                    list = FullPath + ";";
                    return list;
                }

                foreach (TreeNode node in this.Nodes)
                {
                    var child = node as BaseFSNode;
                    if (child != null)
                        list += child.GetListCheckedItems();
                }

                return list;
            }
        }

        #endregion

        #region FSNode

        /// <summary>
        /// Expandable node (drive or folder) that fetches its own children through the service
        /// manager on demand.
        /// </summary>
        abstract class FSNode : BaseFSNode
        {
            #region Class MEmbers

            IServiceManager_10 _fsManager;

            public FSNode(IServiceManager_10 fsManager, string name, bool hidden) : base(name, hidden)
            {
                _fsManager = fsManager;
                // The placeholder makes an expand arrow show before the contents are known;
                // tree_BeforeExpand removes it before loading.
                Nodes.Add("...");
            }

            #endregion

            public bool Loaded { get; private set; }

            /// <summary>
            /// Set by tree_BeforeExpand while this node's load is running.
            /// </summary>
            public bool Loading { get; set; }

            /// <summary>
            /// Fetches the contents of this node's path, adds a DirectoryNode or FileNode per item,
            /// sets Loaded and returns an empty string. On a service error it returns the error
            /// text and adds nothing.
            /// </summary>
            public string LoadDirectory(bool onlyFolder)
            {
                // FullPath is read here on the calling UI thread, so the worker only uses a plain
                // string; for a drive it is the trimmed name, for example "C:".
                string sFullPath = this.FullPath;
                ServiceQueryResult<TransFolderContent> folderResult = null;

                var thread = ThreadWorker.CreateBackgroundThread(
                    delegate()
                    {
                        folderResult = _fsManager.GetFolderContent(sFullPath, TransFileSystemItemType.Folder | TransFileSystemItemType.File,  string.Empty, true);
                    }
                );
                // The UI thread pumps messages with Application.DoEvents until the worker ends, so
                // other UI events can run in the meantime.
                thread.Start();
                while (thread.IsAlive) Application.DoEvents();

                if (!string.IsNullOrEmpty(folderResult.Error))
                    return folderResult.Error;

                if (folderResult.Value != null && folderResult.Value.Items != null)
                {
                    foreach (var i in folderResult.Value.Items)
                    {
                        // Only items typed exactly Folder become expandable; all others become
                        // leaf FileNodes.
                        if (i.Type == TransFileSystemItemType.Folder)
                        {
                            var dir = new DirectoryNode(_fsManager, i.Name, i.Hidden);
                            Nodes.Add(dir);
                        }
                        else
                        {
                            var file = new FileNode(i.Name, i.Hidden);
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

            public DriveNode(IServiceManager_10 fsManager, string name)
                : base(fsManager, name, false)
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

            public DirectoryNode(IServiceManager_10 fsManager, string name, bool hidden)
                : base(fsManager, name, hidden)
            {
                ImageIndex = 1;
                SelectedImageIndex = 1;
            }

            #endregion Class Members

            /// <summary>
            /// Uses image 3 ("folder.png") when expanded and image 1 ("folder_closed.png") when
            /// collapsed; called from the AfterExpand and AfterCollapse handlers.
            /// </summary>
            internal void UpdateImage()
            {
                ImageIndex = SelectedImageIndex = IsExpanded ? 3 : 1;
            }
        }

        class FileNode : BaseFSNode
        {
            #region Class Members

            public FileNode(string name, bool hidden)
                : base(name, hidden)
            {
                ImageIndex = 2;
                SelectedImageIndex = 2;
            }

            #endregion Class Members
        }

        public FileSystemTreeControl()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            tree.CheckBoxes = true;

            tree.TriStateStyleProperty = TriStateTreeView.TriStateStyles.Installer;
            tree.PathSeparator = "\\";
            tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
            tree.AfterExpand += (s, e) => { this.UpdateDirectoryNodeImage(e.Node); };
            tree.AfterCollapse += (s, e) => { this.UpdateDirectoryNodeImage(e.Node); };
            tree.MouseDown += (s, e) =>
            {
                // Allow opening context menu on right-click in non-selected node.
                tree.SelectedNode = tree.GetNodeAt(e.Location);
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
        /// Lazy loading on first expand: removes the placeholder and loads the children. On error
        /// it shows the message, restores the placeholder and cancels, so a later expand tries
        /// again.
        /// </summary>
        void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            lock(this)
            {
                var node = e.Node as FileNode;
                if (node != null)
                    return;

                var i = (FSNode)e.Node;
                if (!i.Loaded)
                {
                    // LoadDirectory pumps messages, so a second expand of this node can arrive on
                    // the same UI thread before the first load ends. lock(this) does not stop it
                    // because that thread already holds the monitor, so this flag cancels the
                    // nested expand instead.
                    if (i.Loading)
                    {
                        e.Cancel = true;
                        return;
                    }

                    i.Nodes[0].Remove();

                    i.Loading = true;
                    string res;
                    // finally clears Loading even if LoadDirectory throws, so the node is not left
                    // refusing every later expand.
                    try
                    {
                        res = i.LoadDirectory(false);
                    }
                    finally
                    {
                        i.Loading = false;
                    }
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
        /// Clears the tree and adds a DriveNode for each drive whose type is Fixed; all other drive
        /// types are skipped. On a query error it shows the message and leaves the tree empty.
        /// </summary>
        public void Init(IServiceManager_10 fsManager)
        {
            _FSManager = fsManager;

            tree.Nodes.Clear();

            ServiceQueryResult<TransDriveInfo[]> drivesResult = null;
            var thread = ThreadWorker.CreateBackgroundThread(
                delegate()
                {
                    drivesResult = fsManager.GetDrives();
                }
            );
            thread.Start();
            while (thread.IsAlive) Application.DoEvents();

            if (!string.IsNullOrEmpty(drivesResult.Error))
            {
                MsgBox.ShowError(this.ParentForm, drivesResult.Error);
                return;
            }

            tree.BeginUpdate();

            foreach (var drive in drivesResult.Value)
            {
                if (drive.Type == DriveType.Fixed)
                {
                    var dn = new DriveNode(fsManager, drive.Name);
                    tree.Nodes.Add(dn);
                }
            }

            tree.UpdateRootNodes();
            tree.EndUpdate();
        }

        /// <summary>
        /// Joins the results of all roots; nothing checked gives an empty string. This is the
        /// format LoadPaths accepts.
        /// </summary>
        public string GetListCheckedItems()
        {
            String list = String.Empty;

            foreach (BaseFSNode n in tree.Nodes)
                list += n.GetListCheckedItems();

            return list;
        }

        /// <summary>
        /// Checks the nodes named by a semicolon-separated path list. Call it after Init, since
        /// matching starts from the existing drive nodes; null or empty input does nothing.
        /// </summary>
        public void LoadPaths(string paths)
        {
            if (string.IsNullOrEmpty(paths))
                return;

            var arr = paths.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            tree.BeginUpdate();
            PopulateTreeView(tree, arr, '\\');
            if (tree.Nodes.Count > 0)
                tree.Nodes[0].EnsureVisible();
            tree.EndUpdate();
        }

        #region Class Members

        IServiceManager_10 _FSManager;

        /// <summary>
        /// Walks each path's segments from the roots, matching node Name at each level. Every
        /// segment but the last is expanded, which through tree_BeforeExpand loads that folder so
        /// the next segment can be found; the last segment is checked. Example:
        /// "C:\Windows\system32" finds "C:" and expands it, finds "Windows" and expands it, then
        /// checks "system32".
        /// </summary>
        private void PopulateTreeView(TreeView treeView, IEnumerable<String> paths, char pathSeparator)
        {
            TreeNode lastNode = null;

            foreach (string path in paths)
            {
                string[] subPathAgg = path.Split(new char[] { pathSeparator }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < subPathAgg.Length; i++)
                {
                    TreeNode[] nodes = null;
                    string aNode = subPathAgg[i];
                    if (i == 0)
                    {
                        nodes = treeView.Nodes.Find(aNode, false);
                    }
                    else
                    {
                        nodes = lastNode.Nodes.Find(aNode, false);
                    }

                    // A segment that is not found ends this path with nothing checked. That
                    // includes a folder whose load failed and so kept only the "..." placeholder.
                    if (nodes.Length == 0)
                        break;

                    {
                        lastNode = nodes[0];

                        if (i == subPathAgg.Length - 1)
                        {
                            lastNode.Checked = true;
                        }
                        else
                        {
                            lastNode.Expand();
                        }
                    }
                }
            }
        }

        #endregion Class Members
    }
}
