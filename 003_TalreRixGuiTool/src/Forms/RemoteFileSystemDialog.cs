/*
 * Shows a modal dialog for picking a folder, or a file to load or save. The user either browses a
 * drive tree whose contents come from the service manager, or types a path on the Network tab.
 * Three static factories set the mode, and the private constructor hides the file-name controls in
 * folder mode. When the form is shown, BuildTree fetches the drives and the service account name
 * on a worker thread, then walks down to the start folder, loading each level on demand. On OK,
 * the Closing handler runs ValidateFields and keeps the dialog open with a message whenever that
 * returns text.
 */
namespace TalreRix.GuiTool.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Security.Principal;
	using System.Windows.Forms;

	using TalreRix.GuiTool.Utils;
	using TalreRix.SharedLocalBLL;
	using TalreRix.SharedLocalBLL.DAL;
	using TalreRix.SharedLocalBLL.Utils;

	/// <summary>
	/// This dialog is interface for RemoteFileSystem library routines where using it.
	/// </summary>
	public class RemoteFileSystemDialog : System.Windows.Forms.Form
	{
		#region Impl enum FileOperation

		/// <summary>
		/// Specific file operation.
		/// </summary>
		private enum FileOperation
		{
			/// <summary>
			/// Init operation type.
			/// </summary>
			Unknown = 0,

			/// <summary>
			/// Specific operation is to save new file.
			/// </summary>
			Save = 1,

			/// <summary>
			/// Specific operation is to load existing file.
			/// </summary>
			Load = 2
		}

		#endregion

		#region Constants

		/// <summary>
		/// These are indexes into the images list, whose keys are set in InitializeComponent in the
		/// same order. File nodes are recognised only by SelectedImageIndex equal to I_IMAGE_FILE,
		/// so no folder or drive node may use that value.
		/// </summary>
		private const int I_IMAGE_INDEX_FOLDER = 0;
		private const int I_IMAGE_INDEX_SELECTED_FOLDER = 1;
		private const int I_IMAGE_FILE = 2;
		private const int I_IMAGE_HARD_DRIVE = 3;
		private const int I_IMAGE_NETWORK_DRIVE = 4;
		private const int I_IMAGE_REMOVABLE_DRIVE = 5;

		#endregion

		private System.Windows.Forms.ImageList images;
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.ComponentModel.IContainer components;

		private TalreRix.GuiTool.UserControls.WaitingSplash _WaitingSplash;

		private System.Windows.Forms.TabControl tabs;
		private System.Windows.Forms.TabPage tabLocal;
		private System.Windows.Forms.Panel panelLocal;
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.Panel panelBottom;
		protected System.Windows.Forms.TextBox textFileName;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.TextBox textFolder;
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TabPage tabNetwork;
		private System.Windows.Forms.TextBox textNetworkPath;
		private System.Windows.Forms.Label labelNetwork;
		private TalreRix.GuiTool.UserControls.General.SimpleInformer informer;

		/// <summary>
		/// Checks whether current tab is local machine.
		/// </summary>
		private bool UseLocalComputer
		{
			get
			{
				// On the Local Computer tab the tree and the folder box supply the path; on any
				// other tab the typed network path is used.
				return tabs.SelectedTab == tabLocal;
			}
		}

		/// <summary>
		/// Gets a value indicating whether we ned to select existing/new file.
		/// </summary>
		private readonly bool NeedSelectFile;

		/// <summary>
		/// Path to selected folder.
		/// </summary>
		public string SelectedFolder
		{
			get
			{
				// On the local tab this returns the read-only folder box, which tree_AfterSelect
				// fills. On the network tab in file mode the typed text is a full file path, so
				// its directory is returned: "\\srv\share\a.bak" gives "\\srv\share". In folder
				// mode the raw text comes back untrimmed.
				if (this.UseLocalComputer)
				{
					return textFolder.Text.Trim();
				}

				if (this.NeedSelectFile)
				{
					string ret = textNetworkPath.Text.Trim();
					// Quotes are stripped only when both ends are quoted, and then Trim removes
					// every leading and trailing quote.
					if (ret.StartsWith(@"""") && ret.EndsWith(@""""))
					{
						ret = ret.Trim('"');
					}

					if (!string.IsNullOrEmpty(ret))
					{
						return System.IO.Path.GetDirectoryName(ret);
					}

					return string.Empty;
				}
				else
				{
					return textNetworkPath.Text;
				}
			}
		}

		/// <summary>
		/// Obtains the name of the specified file.
		/// </summary>
		public string SelectedFileName
		{
			get
			{
				// Folder mode has no file name, so all three file accessors throw here.
				if (!this.NeedSelectFile)
				{
					throw new System.NotSupportedException("SelectedFilePath");
				}

				string ret = string.Empty;

				if (this.UseLocalComputer)
				{
					ret = textFileName.Text.Trim();
				}
				else
				{
					ret = textNetworkPath.Text.Trim();
					if (ret.StartsWith(@"""") && ret.EndsWith(@""""))
					{
						ret = ret.Trim('"');
					}

					try
					{
						// GetFileName can throw on characters invalid in a path; the error is
						// shown and an empty name is returned, which ValidateFields then reports
						// as a missing name.
						ret = string.IsNullOrEmpty(ret) ? string.Empty : System.IO.Path.GetFileName(ret);
					}
					catch (Exception ex)
					{
						MsgBox.ShowError(this, ex.Message);
						ret = string.Empty;
					}
				}

				return ret;
			}

			set
			{
				if (!this.NeedSelectFile)
				{
					throw new System.NotSupportedException("SelectedFilePath");
				}

				textFileName.Text = value;
			}
		}

		/// <summary>
		/// Path to selected file.
		/// </summary>
		public string SelectedFilePath
		{
			get
			{
				if (!this.NeedSelectFile)
				{
					throw new System.NotSupportedException("SelectedFilePath");
				}

				// The folder gets a trailing backslash before Path.Combine; a rooted file name
				// would replace the folder entirely.
				string ret = SelectedFolder;
				if (!ret.EndsWith(@"\"))
				{
					ret += @"\";
				}

				ret = System.IO.Path.Combine(ret, this.SelectedFileName);

				// The default extension is added only for Save and only when none was typed:
				// "C:\Out\db" with ".bak" gives "C:\Out\db.bak". Load keeps the name as typed.
				if (!System.IO.Path.HasExtension(ret) && _FileOperation == FileOperation.Save)
				{
					ret = System.IO.Path.ChangeExtension(ret, _DefaultExtension);
				}

				return ret;
			}
		}

		private readonly FileOperation _FileOperation;
		private readonly string _DefaultExtension;
		private IServiceManager_10 _ServiceManager;

		/// <summary>
		/// Result of opening dialog to select a directory to backup database (local or remote).
		/// </summary>
		/// <param name="serviceManager">The service manager to access services.</param>
		/// <param name="startFolder">Initial folder.</param>
		/// <returns>Dialog which is preinitialied to select a folder.</returns>
		public static RemoteFileSystemDialog BrowseFolder(IServiceManager_10 serviceManager, string startFolder)
		{
			// Folder mode uses the Unknown operation and no extension, so SelectedFileName and
			// SelectedFilePath throw on the result.
			return new RemoteFileSystemDialog(serviceManager, startFolder, false, FileOperation.Unknown, string.Empty);
		}

		/// <summary>
		/// Result of opening dialog to select file to load, from local or remote system.
		/// </summary>
		/// <param name="serviceManager">The service manager to access services.</param>
		/// <param name="currentFileName">Current file name.</param>
		/// <param name="defaultExtension">Default file extension.</param>
		/// <returns>Dialog which is preinitialied to select file to be loaded.</returns>
		public static RemoteFileSystemDialog BrowseFileForLoad(IServiceManager_10 serviceManager, string currentFileName, string defaultExtension)
		{
			// The directory part becomes the start folder, and the bare name is prefilled in the
			// name box.
			string startFolder = RemoteFileSystemDialog.GetStartFolder(currentFileName);

			RemoteFileSystemDialog ret = new RemoteFileSystemDialog(
				serviceManager, startFolder, true, FileOperation.Load, defaultExtension);
			ret.textFileName.Text = System.IO.Path.GetFileName(currentFileName);
			return ret;
		}

		/// <summary>
		/// Result of opening dialog to select file to save, from local or remote system.
		/// </summary>
		/// <param name="serviceManager">The service manager to access services.</param>
		/// <param name="currentFileName">Current file name.</param>
		/// <param name="defaultExtension">Default file extension.</param>
		/// <returns>Dialog which is preinitialied to select file to be saved.</returns>
		public static RemoteFileSystemDialog BrowseFileForSave(IServiceManager_10 serviceManager, string currentFileName, string defaultExtension)
		{
			string startFolder = RemoteFileSystemDialog.GetStartFolder(currentFileName);

			RemoteFileSystemDialog ret = new RemoteFileSystemDialog(
				serviceManager, startFolder, true, FileOperation.Save, defaultExtension);
			ret.textFileName.Text = System.IO.Path.GetFileName(currentFileName);
			return ret;
		}

		/// <summary>
		/// Calculates start folder from current file name.
		/// </summary>
		/// <param name="currentFileName">Current full path to file.</param>
		/// <returns>Directory of the current file.</returns>
		private static string GetStartFolder(string currentFileName)
		{
			// Null, blank or unparsable input gives an empty start folder. BuildTree then matches
			// no drive and selects the first one.
			string startFolder = string.Empty;
			if (currentFileName != null)
			{
				currentFileName = currentFileName.Trim();
				if (currentFileName.Length > 0)
				{
					try
					{
						startFolder = System.IO.Path.GetDirectoryName(currentFileName);
					}
					catch
					{
						//ignoree
					}
				}
			}

			return startFolder;
		}

		#region Constructor

		private RemoteFileSystemDialog(IServiceManager_10 serviceManager, string startFolder, bool needFile, FileOperation fileOperation, string defaultExtension)
		{
			// InitializeComponent must run first, because every following line sets properties on
			// controls it creates.
			this.InitializeComponent();
			_DefaultExtension = defaultExtension;
			this.NeedSelectFile = needFile;
			_FileOperation = fileOperation;
			textFileName.Visible = needFile;
			labelFileName.Visible = needFile;
			panelBottom.Visible = needFile;

			if (needFile)
			{
				Text = "Select File";
			}
			else
			{
				Text = "Select Directory";
				tree.Height = textFileName.Bottom - tree.Top;
				tree.TabIndex = 0;
			}

			_ServiceManager = serviceManager;
			textFolder.Text = startFolder;
			// Restores the size stored under this key; the Closed handler saves it back under the
			// same key.
			SizeSaver.Instance.LoadSize(this, "RemoteFileSystemDialog");
			// The tree and OK button stay disabled while the splash is active, so no second
			// service call starts from them.
			_WaitingSplash.SetDisabledControls(tree, bOK);

			// The borderless read-only box takes the tab's background so it reads as a label.
			textFolder.BackColor = (tabLocal.BackColor == SystemColors.Control) ?
				SystemColors.Control : SystemColors.Window;

			// Autocomplete suggests directories from the file system of the machine running this
			// dialog.
			textNetworkPath.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
			LinkHandlers();
		}

		#endregion

		private void LinkHandlers()
		{
			tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
			tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(tree_AfterSelect);
			// The tree is built on Shown, not Load, so the form is already visible when the
			// blocking service calls start and the splash has a window to cover.
			Shown += new EventHandler(RemoteFileSystemDialog_Load);
			Closed += new EventHandler(RemoteFileSystemDialog_Closed);
			// Closing validates and may cancel; Closed runs only after a close that went through.
			Closing += new CancelEventHandler(RemoteFileSystemDialog_Closing);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteFileSystemDialog));
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.tabs = new System.Windows.Forms.TabControl();
			this.tabLocal = new System.Windows.Forms.TabPage();
			this.panelLocal = new System.Windows.Forms.Panel();
			this.tree = new System.Windows.Forms.TreeView();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.textFileName = new System.Windows.Forms.TextBox();
			this.labelFileName = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.textFolder = new System.Windows.Forms.TextBox();
			this.labelFolder = new System.Windows.Forms.Label();
			this.tabNetwork = new System.Windows.Forms.TabPage();
			this.textNetworkPath = new System.Windows.Forms.TextBox();
			this.labelNetwork = new System.Windows.Forms.Label();
			this.informer = new UserControls.General.SimpleInformer();
			this._WaitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
			this.tabs.SuspendLayout();
			this.tabLocal.SuspendLayout();
			this.panelLocal.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.tabNetwork.SuspendLayout();
			this.SuspendLayout();
			// 
			// images
			// 
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
			this.images.TransparentColor = System.Drawing.Color.Transparent;
			this.images.Images.SetKeyName(0, "");
			this.images.Images.SetKeyName(1, "");
			this.images.Images.SetKeyName(2, "text_align_justified.png");
			this.images.Images.SetKeyName(3, "harddisk.png");
			this.images.Images.SetKeyName(4, "harddisk_network.png");
			this.images.Images.SetKeyName(5, "diskdrive.png");
			// 
			// bOK
			// 
			this.bOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bOK.Location = new System.Drawing.Point(214, 391);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(75, 23);
			this.bOK.TabIndex = 2;
			this.bOK.Text = "OK";
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bCancel.Location = new System.Drawing.Point(295, 391);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 3;
			this.bCancel.Text = "Cancel";
			// 
			// tabs
			// 
			this.tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabs.Controls.Add(this.tabLocal);
			this.tabs.Controls.Add(this.tabNetwork);
			this.tabs.Location = new System.Drawing.Point(12, 12);
			this.tabs.Name = "tabs";
			this.tabs.SelectedIndex = 0;
			this.tabs.Size = new System.Drawing.Size(358, 368);
			this.tabs.TabIndex = 9;
			// 
			// tabLocal
			// 
			this.tabLocal.Controls.Add(this.panelLocal);
			this.tabLocal.Location = new System.Drawing.Point(4, 22);
			this.tabLocal.Name = "tabLocal";
			this.tabLocal.Padding = new System.Windows.Forms.Padding(3);
			this.tabLocal.Size = new System.Drawing.Size(350, 342);
			this.tabLocal.TabIndex = 0;
			this.tabLocal.Text = "Local Computer ";
			this.tabLocal.UseVisualStyleBackColor = true;
			// 
			// panelLocal
			// 
			this.panelLocal.Controls.Add(this.tree);
			this.panelLocal.Controls.Add(this.panelBottom);
			this.panelLocal.Controls.Add(this.panelTop);
			this.panelLocal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLocal.Location = new System.Drawing.Point(3, 3);
			this.panelLocal.Name = "panelLocal";
			this.panelLocal.Size = new System.Drawing.Size(344, 336);
			this.panelLocal.TabIndex = 8;
			// 
			// tree
			// 
			this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tree.HideSelection = false;
			this.tree.ImageIndex = 0;
			this.tree.ImageList = this.images;
			this.tree.Location = new System.Drawing.Point(0, 24);
			this.tree.Name = "tree";
			this.tree.SelectedImageIndex = 1;
			this.tree.Size = new System.Drawing.Size(344, 269);
			this.tree.TabIndex = 7;
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.Color.Transparent;
			this.panelBottom.Controls.Add(this.textFileName);
			this.panelBottom.Controls.Add(this.labelFileName);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 293);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(344, 43);
			this.panelBottom.TabIndex = 1;
			// 
			// textFileName
			// 
			this.textFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textFileName.Location = new System.Drawing.Point(0, 20);
			this.textFileName.Name = "textFileName";
			this.textFileName.Size = new System.Drawing.Size(344, 21);
			this.textFileName.TabIndex = 3;
			// 
			// labelFileName
			// 
			this.labelFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelFileName.AutoSize = true;
			this.labelFileName.Location = new System.Drawing.Point(3, 5);
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Size = new System.Drawing.Size(57, 13);
			this.labelFileName.TabIndex = 2;
			this.labelFileName.Text = "File &Name:";
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.Transparent;
			this.panelTop.Controls.Add(this.textFolder);
			this.panelTop.Controls.Add(this.labelFolder);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(344, 24);
			this.panelTop.TabIndex = 0;
			// 
			// textFolder
			// 
			this.textFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textFolder.BackColor = System.Drawing.SystemColors.Window;
			this.textFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textFolder.Location = new System.Drawing.Point(50, 7);
			this.textFolder.Name = "textFolder";
			this.textFolder.ReadOnly = true;
			this.textFolder.Size = new System.Drawing.Size(294, 14);
			this.textFolder.TabIndex = 7;
			// 
			// labelFolder
			// 
			this.labelFolder.AutoSize = true;
			this.labelFolder.Location = new System.Drawing.Point(3, 7);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Size = new System.Drawing.Size(41, 13);
			this.labelFolder.TabIndex = 6;
			this.labelFolder.Text = "&Folder:";
			// 
			// tabNetwork
			// 
			this.tabNetwork.Controls.Add(this.textNetworkPath);
			this.tabNetwork.Controls.Add(this.labelNetwork);
			this.tabNetwork.Controls.Add(this.informer);
			this.tabNetwork.Location = new System.Drawing.Point(4, 22);
			this.tabNetwork.Name = "tabNetwork";
			this.tabNetwork.Padding = new System.Windows.Forms.Padding(3);
			this.tabNetwork.Size = new System.Drawing.Size(350, 342);
			this.tabNetwork.TabIndex = 1;
			this.tabNetwork.Text = "Network";
			this.tabNetwork.UseVisualStyleBackColor = true;
			// 
			// textNetworkPath
			// 
			this.textNetworkPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textNetworkPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.textNetworkPath.Location = new System.Drawing.Point(6, 26);
			this.textNetworkPath.Name = "textNetworkPath";
			this.textNetworkPath.Size = new System.Drawing.Size(338, 21);
			this.textNetworkPath.TabIndex = 2;
			// 
			// labelNetwork
			// 
			this.labelNetwork.AutoSize = true;
			this.labelNetwork.Location = new System.Drawing.Point(6, 10);
			this.labelNetwork.Name = "labelNetwork";
			this.labelNetwork.Size = new System.Drawing.Size(76, 13);
			this.labelNetwork.TabIndex = 1;
			this.labelNetwork.Text = "Network path:";
			// 
			// informer
			// 
			this.informer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.informer.BackColor = System.Drawing.SystemColors.Info;
			this.informer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.informer.InfoText = resources.GetString("informer.InfoText");
			this.informer.Location = new System.Drawing.Point(6, 231);
			this.informer.Name = "informer";
			this.informer.Size = new System.Drawing.Size(338, 96);
			this.informer.TabIndex = 0;
			// 
			// RemoteFileSystemDialog
			// 
			this.AcceptButton = this.bOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(382, 426);
			this.Controls.Add(this.tabs);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 400);
			this.Name = "RemoteFileSystemDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tabs.ResumeLayout(false);
			this.tabLocal.ResumeLayout(false);
			this.panelLocal.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.tabNetwork.ResumeLayout(false);
			this.tabNetwork.PerformLayout();
			this.ResumeLayout(false);

		}

		#region RemoteFileSystem

		/// <summary>
		/// Splits a path into cumulative prefixes, one per level, after dropping one trailing
		/// backslash. "C:\Data\Backups\" gives {"C:", "C:\Data", "C:\Data\Backups"}; an empty path
		/// gives an empty array.
		/// </summary>
		private string[] GetPaths(string rootPath)
		{
			rootPath = rootPath.Trim();
			if (rootPath.EndsWith(@"\"))
			{
				rootPath = rootPath.Remove(rootPath.Length - 1, 1);
			}

			// There is one slot per backslash, plus one for the whole path, or none for an empty
			// path.
			int i, pathCount = rootPath.Length == 0 ? 0 : 1;
			for (i = 0; i < rootPath.Length; i++)
			{
				if (rootPath[i] == '\\')
				{
					pathCount++;
				}
			}

			string[] ret = new string[pathCount];
			pathCount = 0;
			for (i = 0; i < rootPath.Length; i++)
			{
				if (rootPath[i] == '\\')
				{
					ret[pathCount++] = rootPath.Substring(0, i);
				}
			}

			if (ret.Length > 0)
			{
				// The last slot holds the full path itself.
				ret[pathCount] = rootPath;
			}

			return ret;
		}

		/// <summary>
		/// Returns the segment after the last backslash, ignoring one trailing backslash.
		/// "C:\Data\Backups\" gives "Backups", "C:" stays "C:", and null gives "".
		/// </summary>
		private string LastFolder(string path)
		{
			if (path == null)
			{
				path = string.Empty;
			}

			if (path.Length > 0 && path[path.Length - 1] == '\\')
			{
				path = path.Remove(path.Length - 1, 1);
			}

			int startIndex = path.LastIndexOf('\\');
			if (startIndex < 0)
			{
				return path;
			}

			return path.Substring(startIndex + 1);
		}

		private TreeNode FillLevel(string path, TreeNode rootNode)
		{
			return FillLevel(path, rootNode, null);
		}

		/// <summary>
		/// Lists one folder through the service: folders only, or folders and files in file mode.
		/// Folder nodes are added first, then the file names, sorted. It returns the first folder
		/// whose name matches itemForSearch ignoring case, or null if none matches, the search is
		/// null, or the call fails.
		/// </summary>
		private TreeNode FillLevel(string path, TreeNode rootNode, string itemForSearch)
		{
			TransFileSystemItemType mask = TransFileSystemItemType.Folder;
			if (this.NeedSelectFile)
			{
				mask |= TransFileSystemItemType.File;
			}

			ServiceQueryResult<TransFolderContent> oResult = null;
			System.Threading.Thread thr = ThreadWorker.CreateBackgroundThread(
				delegate()
				{
					oResult = _ServiceManager.GetFolderContent(path, mask, string.Empty, false);
				});

			// The UI thread pumps messages with Application.DoEvents until the worker ends. The
			// form keeps repainting, but other event handlers can run during the wait.
			_WaitingSplash.Activate(this, "Please wait.");
			thr.Start();
			while (thr.IsAlive) Application.DoEvents();
			_WaitingSplash.Deactivate();
			
			// The folder content was never assigned, so nothing is filled in.
			if (oResult == null)
			{
				return null;
			}

			if (!string.IsNullOrEmpty(oResult.Error))
			{
				// The error is shown and nothing is added; callers have already cleared rootNode,
				// so it stays empty.
				MsgBox.ShowError(this, oResult.Error);
				return null;
			}

			TreeNode ret = null;
			List<string> filePaths = new List<string>();

			if (oResult.Value != null)
			{
				foreach (TransFileSystemItem item in oResult.Value.Items)
				{
					if (item.Type == TransFileSystemItemType.Folder)
					{
						TreeNode node = new TreeNode(item.Name);
						// The Tag is the child's full path, e.g. "C:" plus "Data" gives "C:\Data".
						// A non-null Tag tells tree_BeforeExpand that the node is not loaded yet.
						node.Tag = path + "\\" + item.Name;
						// The empty placeholder child gives the folder an expand glyph before its
						// contents are fetched.
						node.Nodes.Add(string.Empty);
						if (item.Name != null && itemForSearch != null && ret == null)
						{
							if (string.Compare(item.Name, itemForSearch, true) == 0)
							{
								ret = node;
							}
						}

						rootNode.Nodes.Add(node);
					}
					else
					{
						filePaths.Add(item.Name);
					}
				}
			}

			// Files use the default string comparer and take I_IMAGE_FILE for both indexes. That
			// is how tree_AfterSelect tells them apart; their null Tag means they never load
			// children.
			filePaths.Sort();
			foreach (string itemPath in filePaths)
			{
				TreeNode node = rootNode.Nodes.Add(itemPath);
				node.ImageIndex = I_IMAGE_FILE;
				node.SelectedImageIndex = I_IMAGE_FILE;
			}

			return ret;
		}

		#endregion

		#region Remote items control

		/// <summary>
		/// Clears the tree, then fetches the service account name and the drive list on a worker
		/// thread. It fills the drives and walks down to path.
		/// </summary>
		private void BuildTree(string path)
		{
			tree.Nodes.Clear();

			ServiceQueryResult<TransDriveInfo[]> oResult = null;
			System.Threading.Thread thr = ThreadWorker.CreateBackgroundThread(delegate() 
				{
					// AgentUserName feeds the informer text and the write-permission check in
					// ValidateFields, so BuildTree must run before validation.
					this.AgentUserName = _ServiceManager.GetServiceUserName().Value;
					oResult = _ServiceManager.GetDrives();
				});

			_WaitingSplash.Activate(this, "Please wait.");
			thr.Start();
			while (thr.IsAlive) Application.DoEvents();
			_WaitingSplash.Deactivate();
			
			// With no result the tree stays empty and the informer keeps its resource text.
			if (oResult == null)
			{
				return;
			}

			// The access wording is "Read" only for Load; Save and folder mode both ask for
			// "Read/Write".
			informer.InfoText = string.Format("Please note, that SQL Cloud Backup service connects to the specified network share using {0} user account. Please configure share permissions to provide this account with {1} access to the specified resource. We recommend to run SQL Cloud Backup service under a domain account to simplify permission management.", this.AgentUserName, (_FileOperation == FileOperation.Load) ? "Read" : "Read/Write");

			if (!string.IsNullOrEmpty(oResult.Error))
			{
				MsgBox.ShowError(this, oResult.Error);
				return;
			}

			// Redraw is suspended while many nodes are added, then resumed.
			WinAPI.BeginUpdate(tree.Handle);
			this.BuildTree_Body(path, oResult);
			WinAPI.EndUpdate(tree.Handle);
		}

		/// <summary>
		/// Walks the tree toward path one level at a time. For "C:\Data\Backups" it loads "C:"
		/// looking for "Data", then "C:\Data" looking for "Backups", then loads "C:\Data\Backups"
		/// itself. It stops at the first missing folder and selects the deepest node reached.
		/// </summary>
		private void BuildTree_Body(string path, ServiceQueryResult<TransDriveInfo[]> oResult)
		{
			string[] paths = GetPaths(path);
			string drive = paths != null && paths.Length > 0 ? paths[0] : string.Empty;

			TreeNode node = FillDrives(oResult, drive);
			if (node == null)
			{
				// No drive matched, e.g. for an empty start folder, so the first drive is selected
				// if there is one.
				if (tree.Nodes.Count > 0)
				{
					tree.SelectedNode = tree.Nodes[0];
				}

				return;
			}

			for (int i = 0; i < paths.Length; i++)
			{
				// Clearing the Tag marks the node as loaded, so expanding it later does not call
				// the service again.
				node.Tag = null;
				node.Nodes.Clear();
				if (i == paths.Length - 1)
				{
					this.FillLevel(paths[i], node);
				}
				else
				{
					TreeNode next = this.FillLevel(paths[i], node, this.LastFolder(paths[i + 1]));
					if (next == null)
					{
						break;
					}

					node = next;
				}
			}

			tree.SelectedNode = node;
			// A node the loop has loaded has a null Tag, so Expand just shows the children it
			// already has.
			if (node.Tag == null)
			{
				node.Expand();
			}
		}

		/// <summary>
		/// Adds one node per drive, each with a placeholder child and a two-character Tag. It
		/// returns the drive whose Tag equals drive ignoring case, or the last such match; null if
		/// none matches.
		/// </summary>
		private TreeNode FillDrives(ServiceQueryResult<TransDriveInfo[]> agentResponse, string drive)
		{
			TreeNode ret = null;

			if (agentResponse.Value != null)
			{
				foreach (TransDriveInfo diskDrive in agentResponse.Value)
				{
					TreeNode node = new TreeNode(diskDrive.Name);
					// A drive name such as "C:\" is reduced to "C:"; a root such as "/" (the agent under
					// Mono) stays whole.
					string drivePath = diskDrive.Name.Substring(0, Math.Min(2, diskDrive.Name.Length)).ToUpper();
					// Through this Tag, tree_BeforeExpand lists "C:" via FillLevel, whose children
					// then get Tags such as "C:\Data".
					node.Tag = drivePath;
					node.Nodes.Add("In progress...");

					if (string.Compare(drivePath, drive, true) == 0)
					{
						ret = node;
					}

					switch (diskDrive.Type)
					{
						case System.IO.DriveType.Removable:
						case System.IO.DriveType.CDRom:
						case System.IO.DriveType.Ram:
							node.ImageIndex = RemoteFileSystemDialog.I_IMAGE_REMOVABLE_DRIVE;
							break;
						case System.IO.DriveType.Network:
							node.ImageIndex = RemoteFileSystemDialog.I_IMAGE_NETWORK_DRIVE;
							break;
						case System.IO.DriveType.Unknown:
						default:
							// Fixed drives and any type not listed above share the hard-drive
							// image.
							node.ImageIndex = RemoteFileSystemDialog.I_IMAGE_HARD_DRIVE;
							break;
					}

					// The selected image matches so a drive does not switch to the tree's default
					// selected-folder image.
					node.SelectedImageIndex = node.ImageIndex;
					tree.Nodes.Add(node);
				}
			}

			return ret;
		}

		/// <summary>
		/// Runs on the UI thread with no splash. A service error is shown and reported as false, so
		/// the caller then adds its own "does not exist" message.
		/// </summary>
		private bool IsPathExists(string path, bool isFile)
		{
			ServiceQueryResult<bool> oResult = _ServiceManager.IsPathExists(path, isFile);
			if (!string.IsNullOrEmpty(oResult.Error))
			{
				MsgBox.ShowError(this, oResult.Error);
				return false;
			}

			return oResult.Value;
		}

		#endregion

		#region EventHandlers

		private void RemoteFileSystemDialog_Closed(object sender, EventArgs e)
		{
			// The size is saved after every close, whether by OK or Cancel.
			SizeSaver.Instance.SaveSize(this, "RemoteFileSystemDialog");
		}

		private void RemoteFileSystemDialog_Load(object sender, EventArgs e)
		{
			// textFolder still holds the start folder set by the constructor.
			BuildTree(textFolder.Text);
		}

		private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// A null Tag means the node is already loaded, or is a file.
			if (e.Node.Tag == null)
			{
				return;
			}

			string path = (string)e.Node.Tag;
			// The Tag is cleared and the placeholder removed before loading, so a failed load
			// leaves the node empty and it is not retried.
			e.Node.Tag = null;
			e.Node.Nodes.Clear();
			this.FillLevel(path, e.Node);
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node.SelectedImageIndex == RemoteFileSystemDialog.I_IMAGE_FILE)
			{
				// Selecting a file copies its name into the name box.
				textFileName.Text = e.Node.Text;
			}

			string ret = string.Empty;
			TreeNode node = e.Node;
			// Walks up to the root, prepending each non-file node, with the root cut to two
			// characters. Selecting "a.bak" under Backups under Data under "C:\" gives
			// "C:\Data\Backups\", with a trailing backslash.
			while (node != null)
			{
				if (node.SelectedImageIndex != RemoteFileSystemDialog.I_IMAGE_FILE)
				{
					if (node.Parent == null)
					{
						ret = node.Text.Substring(0, Math.Min(2, node.Text.Length)) + @"\" + ret;
					}
					else
					{
						ret = node.Text + @"\" + ret;
					}
				}

				node = node.Parent;
			}

			textFolder.Text = ret;
		}

		private void RemoteFileSystemDialog_Closing(object sender, CancelEventArgs e)
		{
			// Only OK is validated; Cancel and the close box close at once.
			if (this.DialogResult != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			string msg;
			try
			{
				msg = ValidateFields();
			}
			catch (Exception ex)
			{
				// Adds context to the exception before rethrowing it with its stack kept.
				// InternalStackTrace is null if the dialog was opened with ShowDialog instead of
				// ShowDialogFrom.
				ex.Data.Add("InternalStackTrace", InternalStackTrace);
				ex.Data.Add("Title", Text);
				ex.Data.Add("ObjectType", NeedSelectFile);
				ex.Data.Add("Operation", _FileOperation);
				throw;
			}

			if (!string.IsNullOrEmpty(msg))
			{
				// Cancelling the close keeps the dialog open so the user can correct the input.
				e.Cancel = true;
				MsgBox.ShowInformation(this, msg);
			}
		}

		/// <summary>
		/// Checks validity of input fields.
		/// </summary>
		/// <returns>Non empty string with error message if something is wrong. If all the fields are correct - returns empty string.</returns>
		private string ValidateFields()
		{
			#region check that file is specified 
			string fileName;
			if (this.NeedSelectFile)
			{
				fileName = this.SelectedFileName;
				
				if (string.IsNullOrEmpty(fileName))
				{
					return "Please specify a file name.";
				}

				// GetInvalidPathChars does not include the backslash, so a typed path passes here
				// and is handled below.
				if (fileName.IndexOfAny(System.IO.Path.GetInvalidPathChars()) > -1)
				{
					return "You must specify correct file name";
				}
			}

			#endregion

			string fullFilePath = string.Empty;
			if (this.NeedSelectFile)
			{
				fileName = this.SelectedFileName;
				// A name with a backslash counts as a full path. Typing "D:\Out\db.bak" moves the
				// folder box to "D:\Out", rebuilds the tree there through new service calls, and
				// checks the typed text as is.
				bool hasPathInFileName = fileName.Contains(@"\");
				if (hasPathInFileName)
				{
					this.textFolder.Text = System.IO.Path.GetDirectoryName(fileName);
					this.BuildTree(this.textFolder.Text);
					fullFilePath = fileName;
				}
				else
				{
					fullFilePath = System.IO.Path.Combine(this.SelectedFolder, fileName);
				}
			}

			// On the local tab this reads the folder box, which may have just been replaced above.
			string selectedFolder = this.SelectedFolder;
			if (string.IsNullOrEmpty(selectedFolder))
			{
				return "Please specify a directory.";
			}
			
			if (!this.NeedSelectFile)
			{
				if (!this.IsPathExists(selectedFolder, false))
				{
					return string.Format("Folder '{0}' does not exist.", selectedFolder);
				}
			}
			else
			{
				// Load requires the file to exist; Save does not, since it may create a new file.
				if (this._FileOperation == FileOperation.Load && !IsPathExists(fullFilePath, true))
				{
					return string.Format("File '{0}' does not exist.", fullFilePath);
				}
			}

			if (_FileOperation == FileOperation.Save)
			{
				// For a file dialog the directory is taken, e.g. "D:\Out\db.bak" gives "D:\Out".
				// Write access is then checked for the service account recorded by BuildTree.
				string path = this.SelectedFilePath;
				if (this.NeedSelectFile)
				{
					path = System.IO.Path.GetDirectoryName(path);
				}

				string msg = SecurityHelper.ValidateWritePermissionsForAccount(this.AgentUserName, this._ServiceManager, path);
				if (!string.IsNullOrEmpty(msg))
				{
					return msg;
				}
			}

			return string.Empty;
		}
		#endregion

		/// <summary>
		/// Set by BuildTree from the service, and used for the informer text and the save
		/// permission check.
		/// </summary>
		private string AgentUserName;

		/// <summary>
		/// Filled by ShowDialogFrom and attached to validation exceptions in the Closing handler.
		/// </summary>
		private string InternalStackTrace;

		/// <summary>
		/// Shows dialog.
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Result of the show call.</returns>
		public DialogResult ShowDialogFrom(System.Windows.Forms.IWin32Window owner)
		{
			// The trace skips the five innermost frames and records the caller chain for error
			// reports from validation.
			StackTrace thr = new StackTrace(5);
			this.InternalStackTrace = thr.ToString();
			return base.ShowDialog(owner);
		}
	}
}
