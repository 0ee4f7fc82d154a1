using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using TalreRix.GuiTool.Utils;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.GuiTool.Properties;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Forms.RemoteFileSystem
{
	/// <summary>
	/// Implements the dialog to browse remote file system.
	/// </summary>
	public partial class RemoteFolderDialog : Form
	{
		private readonly IServiceManager_10 _QueryExecutor;
		private readonly bool IsTemplate;
		/// <summary>
		/// Initializes instance of the <see cref="RemoteFolderDialog"/> class.
		/// </summary>
		/// <param name="queryExecutor">The object to be used for calling of remote methods.</param>
		/// <param name="currentPath">The path to be selected in dialog.</param>
		/// <param name="viewNetworkTab">Determines whether to display Network tab.</param>
		/// <param name="isTemplate">Determines whether it displays folder template.</param>
		public RemoteFolderDialog(IServiceManager_10 queryExecutor, string currentPath, bool viewNetworkTab, bool isTemplate)
		{
			this.IsTemplate = isTemplate;
			_QueryExecutor = queryExecutor;
			InitializeComponent();
			// The placeholder check boxes are shown only when editing a template path.
			panelCustom.Visible = this.IsTemplate;
			SizeSaver.Instance.LoadSize(this, "RemoteFolderDialog");

			if (!viewNetworkTab)
				this.tabs.TabPages.Remove(tabNetwork);

			if (IsTemplate)
			{
				// TrimEnd lets "D:\Bak\%db\" still match. Suffixes are stripped in the reverse of
				// the order GetSelectedFolder appends them.
				// "D:\Bak\%instance\%db\%YYYY%MM%DD_%HH%mm" becomes "D:\Bak" with all three boxes
				// checked. A suffix in any other order stays in the path.
				currentPath = currentPath.TrimEnd('\\');
				string template = @"\%YYYY%MM%DD_%HH%mm";
				if (currentPath.EndsWith(template))
				{
					checkDateTime.Checked = true;
					currentPath = currentPath.Remove(currentPath.Length - template.Length);
				}

				template = @"\%db";
				if (currentPath.EndsWith(template))
				{
					checkDbFolder.Checked = true;
					currentPath = currentPath.Remove(currentPath.Length - template.Length);
				}

				template = @"\%instance";
				if (currentPath.EndsWith(template))
				{
					checkSqlServerFolder.Checked = true;
					currentPath = currentPath.Remove(currentPath.Length - template.Length);
				}
			}

			// The boxes are checked before handlers are linked, so building the dialog never calls
			// GetSelectedFolder early.
			LinkHandlers();
			this.listView.InitForFolders(queryExecutor, currentPath);
		}

		/// <summary>
		/// Links all event handlers.
		/// </summary>
		private void LinkHandlers()
		{
			this.FormClosed += new FormClosedEventHandler(RemoteFolderDialog_FormClosed);
			this.FormClosing += new FormClosingEventHandler(RemoteFolderDialog_FormClosing);
			this.listView.PathChanged += new EventHandler(listView_PathChanged);
			this.buttonNewFolder.Click += delegate { this.listView.CreateNewFolder(); };
			this.buttonLevelUp.Click += delegate { this.listView.GoToUpperLevel(); };
			this.checkSqlServerFolder.CheckedChanged += new EventHandler(checkTemplate_CheckedChanged);
			this.checkDbFolder.CheckedChanged += new EventHandler(checkTemplate_CheckedChanged);
			this.checkDateTime.CheckedChanged += new EventHandler(checkTemplate_CheckedChanged);
		}

		/// <summary>
		/// Handles the CheckedChanged event of the checkTemplate control.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void checkTemplate_CheckedChanged(object sender, EventArgs e)
		{
			this.textFolder.Text = GetSelectedFolder();
		}

		/// <summary>
		/// Handles the PathChanged event of the listView control.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void listView_PathChanged(object sender, EventArgs e)
		{
			this.textFolder.Text = GetSelectedFolder();
			// A folder cannot be created at the drive list level.
			this.buttonNewFolder.Enabled = !listView.DrivesLevel;
		}

		/// <summary>
		/// Handles the FormClosing event of agent browser dialog.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void RemoteFolderDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only OK is validated. Setting e.Cancel keeps the dialog open.
			if (DialogResult != DialogResult.OK)
				return;

			if (tabs.SelectedTab == tabLocal)
			{
				if (string.IsNullOrEmpty(this.textFolder.Text))
				{
					MsgBox.ShowInformation(this, "Please select folder.");
					e.Cancel = true;
				}
			}
			else if (tabs.SelectedTab == tabNetwork)
			{
				if (string.IsNullOrEmpty(networkPathControl.SelectedPath))
				{
					MsgBox.ShowInformation(this, "Please specify path");
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Handles the FormClosed event of agent browser dialog.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void RemoteFolderDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The same key as LoadSize in the constructor.
			SizeSaver.Instance.SaveSize(this, "RemoteFolderDialog");
		}

		/// <summary>
		/// Returns the selected folder depending on the selected tab.
		/// </summary>
		/// <returns>Returns path of the selected folder or empty string if no folder was selected.</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Resources must be disposed in user code")]
		public string GetSelectedFolder()
		{
			string result;
			if (tabs.SelectedTab == tabLocal)
			{
				result = this.listView.SelectedPath;
			}
			else if (tabs.SelectedTab == tabNetwork)
			{
				result = this.networkPathControl.SelectedPath;
			}
			else
			{
				// Only the local and network tabs are handled.
				throw new NotSupportedException(tabs.SelectedIndex.ToString());
			}

			if (IsTemplate)
			{
				// The append order here must stay instance, db, datetime, or the constructor will
				// not recognize the suffixes when the dialog is opened again.
				if (checkSqlServerFolder.Checked)
					result = IoWorker.CombinePath(result, "%instance");
				if (checkDbFolder.Checked)
					result = IoWorker.CombinePath(result, "%db");
                if (checkDateTime.Checked)
                    result = IoWorker.CombinePath(result, "%YYYY%MM%DD_%HH%mm");
			}

			return result;
		}

	}
}
