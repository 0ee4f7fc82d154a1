/*
 * Lets the user pick a backup file, analyzes it on a background thread, then shows its server,
 * database and one grid row per revision so a revision can be chosen for restore. Browsing or Init
 * calls StartAnalyzeFile; the helper's AnalyzeFile runs off the UI thread and its result is
 * marshaled back to OnFail or to OnSuccess and then SetDefaultCheck. Check-box edits in the grid
 * update RestoredRevision and, in multi-select mode, can check a whole chain of backups.
 * SetInstance must be called before browsing or Init, because both use the helper without a null
 * check. The host learns of changes through the three events and calls ValidateFields and
 * GetSelectedRevisions when it is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TalreRix.GuiTool.UiHelpers;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Utils;
using StorageSharedTypes = TalreRix.StorageSharedTypes;
using System.Threading;
using TalreRix.GuiTool.UiHelpers.RestoreWizard;
using TalreRix.RepositoryBLL.RepoSections;
using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.UserControls
{
	public partial class RestoreFileControl : UserControl
	{
		public event EventHandler FileWasChanged;
		/// <summary>
		/// These indexes follow the order of the four designer column patterns; the extra
		/// "FileName" column added in the constructor comes after them and is reached by its key.
		/// </summary>
		private const int I_COL_CHECK = 0;
		private const int I_COL_DATE = 1;
		private const int I_COL_BACKUP_TYPE = 2;
		private const int I_COL_SIZE = 3;
		public event EventHandler PassphraseWasChanged;
		public event EventHandler RevisionListWasChanged;

		public string FileName
		{
			get { return this.textFilePath.Text; }
		}
		
		public string Passphrase
		{
			get { return this.textPassphrase.Text; }
		}
		
		/// <summary>
		/// -1 means no revision is checked.
		/// </summary>
		public int RevisionId
		{
			get
			{
				if (this.RestoredRevision == null)
					return -1;

				return this.RestoredRevision.IdInFile;
			}
		}
		
		public DateTime RevisionDate
		{
			get
			{
				if (this.RestoredRevision == null)
					return DateTime.MinValue;

				return this.RestoredRevision.DateCreatedUtc.ToLocalTime();
			}
		}

		/// <summary>
		/// Reads the storage info left by the last successful analysis, so it is only meaningful
		/// after OnSuccess has run.
		/// </summary>
		public bool NeedDecrypt
		{
			get { return (this._StorageInfo.ChainNodes & TalreRix.SharedTypes.Storage.StorageChainNodes.Encryption) != 0; }
		}

		/// <summary>
		/// In multi-select mode, after a row is unchecked this becomes the checked row with the
		/// highest index, or null if no row is checked.
		/// </summary>
		public SmallRevInfo RestoredRevision { get; private set; }
		/// <summary>
		/// True when any listed revision is a full backup; it is recomputed by every successful
		/// analysis.
		/// </summary>
		public bool FileHasFullRevision { get; private set; }
		/// <summary>
		/// Set this before a file is analyzed: OnSuccess reads it to decide whether check boxes
		/// outside the current file are disabled.
		/// </summary>
		public bool MultiSelect { get; set; }
				
		private TransStorageInfo _StorageInfo;
		private IList<SmallRevInfo> _Revisions;
		/// <summary>
		/// Helper that does browsing and file analysis; SetInstance assigns it.
		/// </summary>
		private BaseFsAdapterForRestore _Helper;

		/// <summary>
		/// The passphrase box is masked unless the registry setting asks to show passwords. The
		/// file info group stays hidden until a file has been analyzed. The "FileName" column is
		/// created here, and OnSuccess shows it only for files holding a single revision.
		/// </summary>
		public RestoreFileControl()
		{
			this.InitializeComponent();
			bool showPasswords = RegistryWorker.Instance.InternalVariables.ShowPasswords;
			this.textPassphrase.UseSystemPasswordChar = !showPasswords;

			this.gridRevisions.RowMode = true;
			this.groupBoxFileInfo.Visible = false;

			this.LinkHandlers();
			this.waitingSplash.SetDisabledControls(this);
			iGCol col = this.gridRevisions.Cols.Add();
			col.Text = "File name";
			col.Key = "FileName";
			col.CellStyle.ReadOnly = iGBool.True;
			col.Width = 150;
		}		
		
		private void LinkHandlers()
		{
			this.buttonBrowse.Click += this.buttonBrowse_Click;
			this.gridRevisions.AfterCommitEdit += this.gridRevisions_AfterCommitEdit;
			this.textPassphrase.TextChanged += (sender, e) => this.OnPassphraseWasChanged();
		}
		
		/// <summary>
		/// An empty result means the dialog was cancelled. No revision or passphrase is passed, so
		/// SetDefaultCheck falls back to the file's own revision or to the first selectable row.
		/// </summary>
		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			string fileName = this._Helper.BrowseFileForRestore(this.textFilePath.Text);
			if (string.IsNullOrEmpty(fileName))
				return;

			this.StartAnalyzeFile(fileName, Guid.Empty, string.Empty);
		}		
		
		/// <summary>
		/// FileWasChanged is raised only when control reaches the end. That happens when a row is
		/// checked in single-select mode or unchecked in multi-select mode; the other two cases
		/// return early. RevisionListWasChanged is raised in every case because it sits in the
		/// finally block.
		/// </summary>
		private void gridRevisions_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
		{
			if (e.ColIndex != I_COL_CHECK)
				return; //ignore anything but the check

			try
			{
				bool isChecked = (bool)this.gridRevisions.Cells[e.RowIndex, I_COL_CHECK].Value;

				if (isChecked)
				{
					if (this.RestoredRevision == null)
					{
						this.RestoredRevision = (SmallRevInfo) this.gridRevisions.Rows[e.RowIndex].Tag;
						SmallRevInfo revision = this.RestoredRevision;

						if (revision.BackupType == StorageSharedTypes.RevBackupType.Differential || revision.BackupType == StorageSharedTypes.RevBackupType.TransactionLog)
							this.AutoCheckChainRestore(e.RowIndex);
					}

					if (this.MultiSelect)
						return;
					
					this.RestoredRevision = (SmallRevInfo)this.gridRevisions.Rows[e.RowIndex].Tag;
					
					//auto uncheck other
					this.gridRevisions.AfterCommitEdit -= this.gridRevisions_AfterCommitEdit;

					foreach (iGRow row in this.gridRevisions.Rows)
					{
						if (row.Index != e.RowIndex)
							row.Cells[I_COL_CHECK].Value = false;
					}	
					
					this.gridRevisions.AfterCommitEdit += this.gridRevisions_AfterCommitEdit;				
				}
				else
				{
					this.RestoredRevision = null;
					if (!this.MultiSelect)
						return;

					// Scanning from the bottom makes the checked row with the highest index the
					// restored revision.
					for (int i = this.gridRevisions.Rows.Count - 1; i >= 0; i--)
					{
						iGRow row = this.gridRevisions.Rows[i];
						if ((bool)row.Cells[I_COL_CHECK].Value)
						{
							this.RestoredRevision = (SmallRevInfo)row.Tag;
							break;
						}
					}
				}
			}
			finally
			{
				this.OnRevisionListWasChanged();
			}

			this.OnFileWasChanged();
		}
		
		/// <summary>
		/// Only in multi-select mode: walks down from the chosen row to the first full backup and
		/// offers to check the rows needed for it. Example with rows TLog(chosen), TLog, Diff,
		/// TLog, Full: rows 0, 1 and 2 are collected. Row 3 is skipped because a differential was
		/// already found. Row 4 is collected and ends the walk. If no full backup lies below,
		/// nothing is asked.
		/// </summary>
		private void AutoCheckChainRestore(int rowIndex)
		{
			if (!this.MultiSelect)
				return;
				
			Dictionary<int, StorageSharedTypes.RevBackupType> checkedDiffs = new Dictionary<int, StorageSharedTypes.RevBackupType>();
			SmallRevInfo revision = (SmallRevInfo) this.gridRevisions.Rows[rowIndex].Tag;

			if (revision.BackupType == StorageSharedTypes.RevBackupType.Differential || revision.BackupType == StorageSharedTypes.RevBackupType.TransactionLog)
			{				
				bool diffFound = false;
				SmallRevInfo fullRev = null;
				for (int i = rowIndex; i < this.gridRevisions.Rows.Count; i++)
				{
					SmallRevInfo oRevision = (SmallRevInfo) this.gridRevisions.Rows[i].Tag;
					if (oRevision.BackupType == StorageSharedTypes.RevBackupType.Full || !diffFound) //select only diffs before first full
					{
						checkedDiffs.Add(i, oRevision.BackupType);
						diffFound = oRevision.BackupType == StorageSharedTypes.RevBackupType.Differential;
					}
						
					if (oRevision.BackupType == StorageSharedTypes.RevBackupType.Full)
					{
						fullRev = oRevision; //find first full
						break;
					}
				}
						
				if (fullRev != null)
				{
					//selected diff, but forgot about full, ask to check application of diffs
					string msg = string.Format("You selected the {0} backup. To restore this backup you will need a full backup{1}.\r\n\r\nDo you want to convert these backups?",
					                           revision.BackupType == StorageSharedTypes.RevBackupType.Differential ? "differential" : "transaction log",
					                           revision.BackupType == StorageSharedTypes.RevBackupType.Differential ? string.Empty : " and all consecutive differential and transaction log backups");

					if (MsgBox.ShowYesNo(this.ParentForm, msg) == DialogResult.Yes)
					{
						// Detached so that setting the cells does not trigger
						// gridRevisions_AfterCommitEdit again.
						this.gridRevisions.AfterCommitEdit -= this.gridRevisions_AfterCommitEdit;

						foreach (int rowIndex1 in checkedDiffs.Keys)
						{
							this.gridRevisions.Rows[rowIndex1].Cells[I_COL_CHECK].Value = true;
						}
						
						this.gridRevisions.AfterCommitEdit += this.gridRevisions_AfterCommitEdit;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the GUID of the first revision whose FileName equals the given name exactly
		/// (case-sensitive), or Guid.Empty if none matches or there are no revisions.
		/// </summary>
		private Guid GetFileRevisionId(string fileName, RevFileInfo_Restore fileInfo)
		{
			if (fileInfo != null && fileInfo.Revisions != null && fileInfo.Revisions.Length > 0)
			{
				foreach (SmallRevInfo oRevision in fileInfo.Revisions)
				{
					if (string.Equals(oRevision.FileName, fileName))
					{
						return oRevision.RevisionGuid;
					}
				}
			}
					
			return Guid.Empty;
		}		
		
		/// <summary>
		/// The splash is activated before the thread starts, so the Deactivate call in the UI
		/// callback always comes after it. The captured revisionId may be replaced on the worker
		/// thread before the callback reads it.
		/// </summary>
		private void StartAnalyzeFile(string fileName, Guid revisionId, string passphrase)
		{			
			this.textFilePath.Text = fileName;	
			Thread thread = ThreadWorker.CreateBackgroundThread(new ThreadStart(
				() => {
					RestoreAnalyzeFileResult oResult = this._Helper.AnalyzeFile(fileName, revisionId);

					//if revision id is empty try to get revision id from file
					if (revisionId == Guid.Empty)
					{
						revisionId = this.GetFileRevisionId(fileName, oResult.FileInfo);
					}

					ThreadGuiWorker.Invoke(this.ParentForm,
					         new MethodInvoker(() => {
					         		this.waitingSplash.Deactivate();
					         		if (oResult.Type == StorageSharedTypes.ResultType.Failed)
					         		{
					         			this.OnFail(oResult.Error);
					         			return;
					         		}

					         		this._StorageInfo = oResult.FileInfo != null ? ((RevFileInfo)oResult.FileInfo).StorageInfo : null;
					         		this._Revisions = oResult.FileInfo != null ? oResult.FileInfo.Revisions : null;	

					         		this.OnSuccess(fileName, revisionId, passphrase);
					         		// This order matters: OnSuccess clears the passphrase and
					         		// enables the box only for encrypted files, so a passed
					         		// passphrase is restored after it and only into an enabled
					         		// box. SetDefaultCheck needs the rows that OnSuccess has
					         		// filled.
					         		this.textFilePath.Text = fileName;
									if (this.textPassphrase.Enabled)
									{
										this.textPassphrase.Text = passphrase;
									}

									this.SetDefaultCheck(fileName, revisionId);
									this.OnFileWasChanged();
								}));								
				})
			);
			
			this.waitingSplash.Activate(this, "Please wait.");
			thread.Start();
		}
		
		/// <summary>
		/// Shows the error and returns the path, passphrase and grid to their empty, disabled
		/// state.
		/// </summary>
		private void OnFail(string error)
		{
			MsgBox.ShowError(this.ParentForm, error);

			this.textFilePath.Text = string.Empty;
			this.textPassphrase.Text = string.Empty;
			this.textPassphrase.Enabled = false;

			this.gridRevisions.Rows.Clear();
			this.gridRevisions.Enabled = false;
		}

		/// <summary>
		/// Rows are added in reverse order of the analyzed list. For example, revisions [A, B, C]
		/// appear as rows C, B, A, and SetDefaultCheck and AutoCheckChainRestore depend on this
		/// order. Each row's Tag holds its SmallRevInfo.
		/// </summary>
		private void OnSuccess(string fileName, Guid revisionId, string passphrase)
		{
			this.textFilePath.Text = fileName;
			this.textPassphrase.Text = string.Empty;

			this.labelSqlServerName.Text = this._StorageInfo.Instance;
			this.labelDatabaseName.Text = this._StorageInfo.Database;

			this.gridRevisions.Rows.Clear();
			this.RestoredRevision = null;

			this.gridRevisions.Cols["FileName"].Visible = this._StorageInfo.SingleRevisionInFile;
			string currentFileName = Path.GetFileName(fileName);

			this.FileHasFullRevision = false;
			
			//front-to-back
			for (int i = this._Revisions.Count - 1; i >= 0; i--)
			{
				SmallRevInfo revision = this._Revisions[i];
				
				iGRow row = this.gridRevisions.Rows.Add();
				string rowFileName = string.IsNullOrEmpty(revision.FileName) ? fileName : revision.FileName;
				rowFileName = Path.GetFileName(rowFileName);
				
				//allow to select only revisions of the current file
				if (!this.MultiSelect)
				{
					// Only file names are compared, with the directory removed and case ignored.
					bool isCurrentFn = string.Compare(rowFileName, currentFileName, true) == 0;
					row.Cells[0].Enabled = isCurrentFn ? iGBool.True : iGBool.False;
				}
				
				// Every check cell starts as a bool, so the (bool) casts elsewhere in the class
				// always have a value.
				row.Cells[0].Value = false;
				row.Cells[1].Value = DataFormater.GetFormatDate(revision.DateCreatedUtc.ToLocalTime());
				row.Cells[2].Value = EnumConvertor.BackupTypeToDesc(revision.BackupType, revision.StorageType);
				row.Cells[3].Value = DataFormater.GetFormatSize(revision.BackupSize);
				row.Cells["FileName"].Value = rowFileName;

				row.Tag = revision;
				
				if (revision.BackupType == StorageSharedTypes.RevBackupType.Full)
				{
					this.FileHasFullRevision = true;
				}
			}
			
			this.textPassphrase.Enabled = (this._StorageInfo.ChainNodes & TalreRix.SharedTypes.Storage.StorageChainNodes.Encryption) != 0;
			this.gridRevisions.Enabled = true;
			
			// Mono lays out no hidden control: the box takes the control's size, as its anchors ask, before it shows
			this.groupBoxFileInfo.Size = new System.Drawing.Size(this.ClientSize.Width - this.groupBoxFileInfo.Left, this.ClientSize.Height - this.groupBoxFileInfo.Top);
			this.groupBoxFileInfo.Visible = true;
		}
		
		/// <summary>
		/// If a row's GUID matches revisionId, that row is checked and the chain prompt may appear.
		/// With an empty revisionId, the first enabled row is checked instead. A non-empty GUID
		/// that matches no row leaves every row unchecked.
		/// </summary>
		private void SetDefaultCheck(string fileName, Guid revisionId)
		{
			for (int i = 0; i < this.gridRevisions.Rows.Count; i++)
			{
				SmallRevInfo revision = (SmallRevInfo) this.gridRevisions.Rows[i].Tag;
				if (revisionId == revision.RevisionGuid)
				{
					this.gridRevisions.Rows[i].Cells[0].Value = true;
					this.RestoredRevision = revision;
					this.AutoCheckChainRestore(i);
					break;
				}
			}

			//check the first selectable revision
			if (this.gridRevisions.Rows.Count > 0 && revisionId == Guid.Empty)
			{
				for (int i = 0; i < this.gridRevisions.Rows.Count; i++)
				{
					if (this.gridRevisions.Rows[i].Cells[0].Enabled == iGBool.True)
					{
						this.RestoredRevision = (SmallRevInfo) this.gridRevisions.Rows[i].Tag;
						this.gridRevisions.Rows[i].Cells[0].Value = true;
						break;
					}
				}
			}

			this.ScrollGridIntoView();
			this.OnRevisionListWasChanged();
		}
		
		/// <summary>
		/// Scrolls so the first checked row is near the top. For example, row 5 with 18-pixel rows
		/// gives an offset of 90, capped at the scroll bar's Maximum. If no row is checked, the
		/// index equals the row count, so the grid scrolls toward the end.
		/// </summary>
		private void ScrollGridIntoView()
		{
			if (!this.gridRevisions.VScrollBar.Visible)
			{
				this.gridRevisions.GridLines.HorizontalLastRow.Width = 1;
				return;
			}

			this.gridRevisions.GridLines.HorizontalLastRow.Width = 0;
			//get 1st checked index
			int index = 0;
			for (; index < this.gridRevisions.Rows.Count; index++)
			{
				if (Convert.ToBoolean(this.gridRevisions.Rows[index].Cells[0].Value))
					break;
			}

			if (index == 0)
				return;

			this.gridRevisions.VScrollBar.Value = Math.Min(this.gridRevisions.VScrollBar.Maximum,
			                                               (index * this.gridRevisions.DefaultRow.Height));
		}
		
		private void OnRevisionListWasChanged()
		{
			if (this.RevisionListWasChanged != null)
				this.RevisionListWasChanged(this, EventArgs.Empty);
		}

		private void OnFileWasChanged()
		{
			if (this.FileWasChanged != null)
				this.FileWasChanged(this, EventArgs.Empty);
		}

		private void OnPassphraseWasChanged()
		{
			if (this.PassphraseWasChanged != null)
				this.PassphraseWasChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The checks run in order and only the first failure is shown. The passphrase is compared
		/// with the stored one only while its box is enabled.
		/// </summary>
		public bool ValidateFields()
		{
			string msg = string.Empty;
			if (string.IsNullOrEmpty(this.FileName))
			{
				msg = "Please specify a SQL Cloud Backup file name.";
			}
			else
			if (this.NeedDecrypt && string.IsNullOrEmpty(this.Passphrase))
			{
				msg = "Please specify the passphrase to decrypt the database backup.";
			}
			else
				if (this.RestoredRevision == null)
			{
				msg = "Please select a backup to restore.";
			}
			else
				if (this.textPassphrase.Enabled && !StorageInfo.IsValidPassphrase(this.Passphrase, this._StorageInfo.PassPhrase))
			{
				msg = "Incorrect passphrase specified.";
			}

			if (!string.IsNullOrEmpty(msg))
			{
				MsgBox.ShowInformation(this.ParentForm, msg);
				return false;
			}

			return true;
		}

		public void SetInstance(BaseFsAdapterForRestore restoreHelper)
		{
			this._Helper = restoreHelper;
		}

		/// <summary>
		/// An empty file name does nothing; the grid stays hidden.
		/// </summary>
		public void Init(string backupFileName, Guid revisionId, string passphrase)
		{
			if (!string.IsNullOrEmpty(backupFileName))
			{
				this.StartAnalyzeFile(backupFileName, revisionId, passphrase);
			}
		}

		/// <summary>
		/// Returns every checked row in grid order, each keyed by its file name and its id within
		/// the file.
		/// </summary>
		public RevisionIntKey[] GetSelectedRevisions()
		{
			List<RevisionIntKey> revIds = new List<RevisionIntKey>();
			
			foreach (iGRow row in this.gridRevisions.Rows)
			{
				if ((bool)row.Cells[0].Value)
				{
					SmallRevInfo smallRevInfo = (SmallRevInfo) row.Tag;
					revIds.Add(new RevisionIntKey(smallRevInfo.FileName, smallRevInfo.IdInFile));
				}
			}
			
			return revIds.ToArray();
		}
	}
}
