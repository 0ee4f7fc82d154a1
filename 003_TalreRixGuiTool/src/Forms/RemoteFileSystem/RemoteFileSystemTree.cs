using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;




namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
	/// <summary>
	/// Implements the remote file system explorer control.
	/// </summary>
	public partial class RemoteFileSystemTree : UserControl
	{
		private IServiceManager_10 _ServiceManager;
		/// <summary>
		/// Initializes instance of the <see cref="RemoteFileSystemTree"/> class.
		/// </summary>
		public RemoteFileSystemTree()
		{
            InitializeComponent();
			this.tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
			this.tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
		}

		/// <summary>
		/// Handles the BeforeExpand event of the tree control.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// A non-null Tag marks a folder whose children have not been loaded yet. Clearing it
			// before filling keeps later expands from querying the service again.
			if (e.Node.Tag == null)
				return;
			string path = (string)e.Node.Tag;
			e.Node.Tag = null;
			// Removes the placeholder child that only made the expand arrow appear.
			e.Node.Nodes.Clear();
			FillLevel(path, e.Node);
		}

		/// <summary>
		/// Fills subnodes in specified node.
		/// </summary>
		/// <param name="path">The full path of node.</param>
		/// <param name="rootNode">The node to be filled.</param>
		/// <returns>Returns the added folder node whose text is equal to specified itemForSearch.</returns>
		private TreeNode FillLevel(string path, TreeNode rootNode)
		{
			return FillLevel(path, rootNode, null);
		}

		/// <summary>
		/// Fills subnodes in specified node.
		/// </summary>
		/// <param name="path">The full path of folder.</param>
		/// <param name="rootNode">The node to be filled.</param>
		/// <param name="itemForSearch">Seraches folder node with specfied text.</param>
		private TreeNode FillLevel(string path, TreeNode rootNode, string itemForSearch)
		{
			
			 var mask = TransFileSystemItemType.Folders;
			if (ShowFiles)
				mask |= TransFileSystemItemType.NonFolders;
            ServiceQueryResult<TransFolderContent> oResult = null;
            // The service call runs on a worker thread. The loop below pumps UI messages so the
            // splash keeps painting until the worker ends.
            System.Threading.Thread thread = ThreadWorker.CreateBackgroundThread(() => { oResult = _ServiceManager.GetFolderContent(path, mask, "", false); });
            _WaitingSplash.Activate(this, "Please wait.");
            thread.Start();
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            _WaitingSplash.Deactivate();
            if (!string.IsNullOrEmpty(oResult.Error))
            {
                MsgBox.ShowError(this, oResult.Error);
                return null;
            }
			TreeNode foundNode = null;
			
			var files = new List<string>();
			if (oResult.Value != null)
			{
				foreach (TransFileSystemItem item in oResult.Value.Items)
				{
						if (item.Type == TransFileSystemItemType.Folders)
						{
							TreeNode node = new TreeNode(item.Name);
							// The child path is the parent path plus the name, e.g. "C:" and
							// "Backup" give "C:\Backup".
							node.Tag = path + "\\" + item.Name;
							// The empty placeholder child shows an expand arrow until BeforeExpand
							// replaces it with real content.
							node.Nodes.Add("");
							// The name match ignores case, and only the first match is kept.
							if (item.Name != null && itemForSearch != null && foundNode == null && string.Compare(item.Name, itemForSearch, true) == 0)
							{
								foundNode = node;
							}
							rootNode.Nodes.Add(node);
						}
						else
						{
							// Folders keep the service's order. Non-folder items are gathered here
							// and added after all folders, sorted by name.
							files.Add(item.Name);
						}
				}
			}

			files.Sort();
			foreach (string fileName in files)
			{
				TreeNode node = rootNode.Nodes.Add(fileName);
				// File nodes get no Tag, so they never load children. AfterSelect also uses this
				// image index to tell files from folders.
				node.ImageIndex = I_IMAGE_FILE;
				node.SelectedImageIndex = I_IMAGE_FILE;
			}

			return foundNode;
		}

		/// <summary>
		/// Handles the AfterSelect event of the tree control.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The full path: FullPath joins the node texts with the tree's "\" separator, and the
			// drive's own text already ends with one ("C:\"), e.g. "C:\Backup\Daily".
			SelectedPath = e.Node.FullPath.Replace("\\\\", "\\");
            IsFolderSelected = e.Node.SelectedImageIndex != I_IMAGE_FILE;
		}

		/// <summary>
		/// Builds the tree.
		/// </summary>
		/// <param name="path">The path of the node to be selected when tree is builded.</param>
		public void BuildTree(string path)
		{
			this.tree.Nodes.Clear();
            ServiceQueryResult<TransDriveInfo[]> oResult = null;
            System.Threading.Thread thread = ThreadWorker.CreateBackgroundThread(() => { oResult = _ServiceManager.GetDrives(); });
            _WaitingSplash.Activate(this, "Please wait.");
            thread.Start();
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            _WaitingSplash.Deactivate();
            if (oResult == null)
                return;
			if (!string.IsNullOrEmpty(oResult.Error))
			{
				MsgBox.ShowError(this, oResult.Error);
				return;
			}

			// Keep EndUpdate paired with BeginUpdate around the whole fill.
			WinAPI.BeginUpdate(tree.Handle);
			BuildTree_Body(path, oResult);
			WinAPI.EndUpdate(tree.Handle);
		}

		/// <summary>
		/// BuildTree helper function. Performs low-level work with tree.
		/// </summary>
		/// <param name="path">The path of the node to be selected when tree is builded.</param>
		private void BuildTree_Body(string path, ServiceQueryResult<TransDriveInfo[]> oResult)
		{
			// For "C:\Backup\Daily" this gives "C:", "C:\Backup", "C:\Backup\Daily", so the first
			// entry is the drive.
			string[] paths = GetPaths(path);
			string drive = paths != null && paths.Length > 0 ? paths[0] : string.Empty;
			TreeNode node = FillDrives(oResult, drive);
			// If the path's drive does not match any listed drive, the first drive is selected
			// instead.
			if (node == null)
			{
				if (tree.Nodes.Count > 0)
					tree.SelectedNode = tree.Nodes[0];
				return;
			}

			for (int i = 0; i < paths.Length; i++)
			{
				// This drops the placeholder and the Tag before filling, so expanding the node
				// later does not load it twice.
				node.Tag = null;
				node.Nodes.Clear();

				if (i == paths.Length - 1)
				{
					FillLevel(paths[i], node);
				}
				else
				{
					// This looks up the next path's last folder, e.g. "Daily" from
					// "C:\Backup\Daily". If it is missing, the walk stops at the deepest folder
					// found so far.
					TreeNode foundNode = FillLevel(paths[i], node, LastFolder(paths[i + 1]));
					if (foundNode == null)
					{
						break;
					}

					node = foundNode;
				}
			}

			tree.SelectedNode = node;
			// A null Tag means the children are already loaded, so expanding needs no service
			// call.
			if (node.Tag == null)
			{
				node.Expand();
			}
		}

		/// <summary>
		/// Gets an array of building paths.
		/// </summary>
		/// <param name="rootPath">The root path of the tree.</param>
		/// <returns>Returns string array of building paths.</returns>
		private string[] GetPaths(string rootPath)
		{
			rootPath = rootPath.Trim();
			if (rootPath.EndsWith("\\"))
				rootPath = rootPath.Remove(rootPath.Length - 1, 1);
			// An empty path gives an empty array. Otherwise there is one entry per backslash plus
			// one for the full path.
			int count = rootPath.Length == 0 ? 0 : 1;
			for (int i = 0; i < rootPath.Length; i++)
			{
				if (rootPath[i] == '\\')
					count++;
			}

			string[] res = new string[count];
			count = 0;
			for (int i = 0; i < rootPath.Length; i++)
			{
				if (rootPath[i] == '\\')
					res[count++] = rootPath.Substring(0, i);
			}

			if (res.Length > 0)
				res[count] = rootPath;

			return res;
		}

		/// <summary>
		/// Returns the last folder from the specifed path.
		/// </summary>
		/// <param name="path">The path string.</param>
		/// <returns>Returns the name of the last folder or empty string if no folders.</returns>
		private string LastFolder(string path)
		{
			// For "C:\Backup\" this returns "Backup". With no backslash, e.g. "C:", the whole
			// string comes back.
			if (path == null)
				path = string.Empty;
			if (path.Length > 0 && path[path.Length - 1] == '\\')
				path = path.Remove(path.Length - 1, 1);

			int index = path.LastIndexOf('\\');
			if (index < 0)
				return path;
			return path.Substring(index + 1);
		}

		/// <summary>
		/// Fills the list of drives.
		/// </summary>
		/// <param name="agentResponse">The response containing info about drives on the server</param>
		/// <param name="drive">The drive to be selected.</param>
		/// <returns>Returns the selected drive node.</returns>
		private TreeNode FillDrives(ServiceQueryResult<TransDriveInfo[]> agentResponse, string drive)
		{
			TreeNode result = null;
			if (agentResponse.Value != null)
				foreach (TransDriveInfo driveInfo in agentResponse.Value)
				{
					TreeNode node = new TreeNode(driveInfo.Name);
					// The Tag is the drive letter and colon in upper case, e.g. "c:\" gives "C:".
					// It matches what GetPaths yields first.
					string nodeDrive = driveInfo.Name.Substring(0, Math.Min(2, driveInfo.Name.Length)).ToUpper();
					node.Tag = nodeDrive;
					node.Nodes.Add("In progress...");

					if (string.Compare(nodeDrive, drive, true) == 0)
						result = node;

					switch (driveInfo.Type)
					{
						case System.IO.DriveType.Removable:
						case System.IO.DriveType.CDRom:
						case System.IO.DriveType.Ram:
							node.ImageIndex = I_IMAGE_REMOVABLE_DRIVE;
							break;
						case System.IO.DriveType.Network:
							node.ImageIndex = I_IMAGE_NETWORK_DRIVE;
							break;
						default:
							node.ImageIndex = I_IMAGE_HARD_DRIVE;
							break;
					}

					node.SelectedImageIndex = node.ImageIndex;
					tree.Nodes.Add(node);
				}

			return result;
		}


        /// <summary>
        /// Call this before BuildTree or any expand, because the worker threads use this manager.
        /// </summary>
        public void Init(IServiceManager_10 serviceManager)
        {
            _ServiceManager = serviceManager;
        }
	}
}
