/*
 * Wizard page for picking a backup file and then choosing one revision from it, with the shared
 * RestoreWizardData as the state it reads and writes. Browsing raises FileWasChanged with the
 * chosen path. OnSuccess and OnFail, called from outside this class, then either fill the view
 * from RevisionInfo or show the error and clear the view. OnSuccess fills the grid with one
 * checkbox row per revision and pre-checks a default. Checking a row selects that revision in
 * RevisionInfo and unchecks every other row, and unchecking calls Reset. The Block_AfterCommitEdit
 * flag keeps check changes made by code from running the selection logic a second time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.UserControls;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DALSerializable;
using EvteRio.Windows.iGridLib;

namespace TalreRix.GuiTool.Wizards.Restore.Views
{
    public class SelectBackupFileView : UserControl
    {
        #region GRID

        /// <summary>
        /// Indices follow the order of the four column patterns added in InitializeComponent. The
        /// "FileName" column added in the constructor comes after them and is addressed by its key
        /// instead.
        /// </summary>
        private const int I_COL_CHECK = 0;
        private const int I_COL_DATE = 1;
        private const int I_COL_BACKUP_TYPE = 2;
        private const int I_COL_SIZE = 3;

        /// <summary>
        /// Raised by ChangeFileName with the new path, even when that path is empty.
        /// </summary>
        public event EventHandler<Args<string>> FileWasChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            EvteRio.Windows.iGridLib.iGColPattern gridRevisionsCol0Pattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern gridRevisionsCol1Pattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern gridRevisionsCol2Pattern = new EvteRio.Windows.iGridLib.iGColPattern();
            EvteRio.Windows.iGridLib.iGColPattern gridRevisionsCol3Pattern = new EvteRio.Windows.iGridLib.iGColPattern();
            this.labelSqlServer = new System.Windows.Forms.Label();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.labelRevisions = new System.Windows.Forms.Label();
            this.gridRevisions = new EvteRio.Windows.iGridLib.iGrid();
            this.gridRevisionsCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.gridRevisionsCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.gridRevisionsCol1CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.gridRevisionsCol1ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.gridRevisionsCol2CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.gridRevisionsCol2ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.gridRevisionsCol3CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
            this.gridRevisionsCol3ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
            this.labelSqlServerName = new System.Windows.Forms.Label();
            this.panelDatabaseInfo = new System.Windows.Forms.Panel();
            this.labelDatabaseName = new System.Windows.Forms.Label();
            this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
            this.waitingSplash = new TalreRix.GuiTool.UserControls.WaitingSplash(this.components);
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textFilePath = new System.Windows.Forms.TextBox();
            this.labelRestoreFile = new System.Windows.Forms.Label();
            this.panelDatabaseInfo.SuspendLayout();
            this.groupBoxFileInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSqlServer
            // 
            this.labelSqlServer.AutoSize = true;
            this.labelSqlServer.Location = new System.Drawing.Point(3, 0);
            this.labelSqlServer.Name = "labelSqlServer";
            this.labelSqlServer.Size = new System.Drawing.Size(43, 13);
            this.labelSqlServer.TabIndex = 5;
            this.labelSqlServer.Text = "Server:";
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(3, 50);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Size = new System.Drawing.Size(66, 13);
            this.labelPassphrase.TabIndex = 9;
            this.labelPassphrase.Text = "&Passphrase:";
            // 
            // textPassphrase
            // 
            this.textPassphrase.Enabled = false;
            this.textPassphrase.Location = new System.Drawing.Point(75, 47);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(155, 21);
            this.textPassphrase.TabIndex = 10;
            // 
            // labelDatabase
            // 
            this.labelDatabase.AutoSize = true;
            this.labelDatabase.Location = new System.Drawing.Point(3, 25);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Size = new System.Drawing.Size(57, 13);
            this.labelDatabase.TabIndex = 7;
            this.labelDatabase.Text = "Database:";
            // 
            // labelRevisions
            // 
            this.labelRevisions.AutoSize = true;
            this.labelRevisions.Location = new System.Drawing.Point(240, 0);
            this.labelRevisions.Name = "labelRevisions";
            this.labelRevisions.Size = new System.Drawing.Size(56, 13);
            this.labelRevisions.TabIndex = 11;
            this.labelRevisions.Text = "&Revisions:";
            // 
            // gridRevisions
            // 
            this.gridRevisions.BeginUpdate();
            this.gridRevisions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRevisions.AutoResizeCols = true;
            this.gridRevisions.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Flat;
            gridRevisionsCol0Pattern.AllowMoving = false;
            gridRevisionsCol0Pattern.AllowSizing = false;
            gridRevisionsCol0Pattern.CellStyle = this.gridRevisionsCol0CellStyle;
            gridRevisionsCol0Pattern.ColHdrStyle = this.gridRevisionsCol0ColHdrStyle;
            gridRevisionsCol0Pattern.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            gridRevisionsCol0Pattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            gridRevisionsCol0Pattern.Width = 20;
            gridRevisionsCol1Pattern.CellStyle = this.gridRevisionsCol1CellStyle;
            gridRevisionsCol1Pattern.ColHdrStyle = this.gridRevisionsCol1ColHdrStyle;
            gridRevisionsCol1Pattern.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            gridRevisionsCol1Pattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            gridRevisionsCol1Pattern.Text = "Date";
            gridRevisionsCol1Pattern.Width = 130;
            gridRevisionsCol2Pattern.CellStyle = this.gridRevisionsCol2CellStyle;
            gridRevisionsCol2Pattern.ColHdrStyle = this.gridRevisionsCol2ColHdrStyle;
            gridRevisionsCol2Pattern.Key = "BackupType";
            gridRevisionsCol2Pattern.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            gridRevisionsCol2Pattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            gridRevisionsCol2Pattern.Text = "Backup Type";
            gridRevisionsCol2Pattern.Width = 101;
            gridRevisionsCol3Pattern.CellStyle = this.gridRevisionsCol3CellStyle;
            gridRevisionsCol3Pattern.ColHdrStyle = this.gridRevisionsCol3ColHdrStyle;
            gridRevisionsCol3Pattern.Key = "Size";
            gridRevisionsCol3Pattern.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
            gridRevisionsCol3Pattern.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
            gridRevisionsCol3Pattern.Text = "Uncompressed size";
            gridRevisionsCol3Pattern.Width = 95;
            this.gridRevisions.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
            gridRevisionsCol0Pattern,
            gridRevisionsCol1Pattern,
            gridRevisionsCol2Pattern,
            gridRevisionsCol3Pattern});
            this.gridRevisions.Enabled = false;
            this.gridRevisions.GridLines.VerticalLastCol = new EvteRio.Windows.iGridLib.iGPenStyle(System.Drawing.SystemColors.ControlDark, 0, System.Drawing.Drawing2D.DashStyle.Solid);
            this.gridRevisions.Header.Appearance = EvteRio.Windows.iGridLib.iGControlPaintAppearance.StyleFlat;
            this.gridRevisions.Header.Height = 20;
            this.gridRevisions.Location = new System.Drawing.Point(242, 16);
            this.gridRevisions.Name = "gridRevisions";
            this.gridRevisions.Size = new System.Drawing.Size(348, 156);
            this.gridRevisions.TabIndex = 12;
            this.gridRevisions.EndUpdate();
            // 
            // gridRevisionsCol0CellStyle
            // 
            this.gridRevisionsCol0CellStyle.ImageAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleCenter;
            this.gridRevisionsCol0CellStyle.SingleClickEdit = EvteRio.Windows.iGridLib.iGBool.True;
            this.gridRevisionsCol0CellStyle.Type = EvteRio.Windows.iGridLib.iGCellType.Check;
            this.gridRevisionsCol0CellStyle.ValueType = typeof(System.Boolean);
            // 
            // gridRevisionsCol1CellStyle
            // 
            this.gridRevisionsCol1CellStyle.ReadOnly = EvteRio.Windows.iGridLib.iGBool.True;
            this.gridRevisionsCol1CellStyle.ValueType = typeof(System.DateTime);
            // 
            // gridRevisionsCol2CellStyle
            // 
            this.gridRevisionsCol2CellStyle.ReadOnly = EvteRio.Windows.iGridLib.iGBool.True;
            // 
            // gridRevisionsCol3CellStyle
            // 
            this.gridRevisionsCol3CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleRight;
            // 
            // labelSqlServerName
            // 
            this.labelSqlServerName.AutoEllipsis = true;
            this.labelSqlServerName.Location = new System.Drawing.Point(72, 0);
            this.labelSqlServerName.Name = "labelSqlServerName";
            this.labelSqlServerName.Size = new System.Drawing.Size(200, 13);
            this.labelSqlServerName.TabIndex = 6;
            this.labelSqlServerName.Text = "SQL Server name";
            // 
            // panelDatabaseInfo
            // 
            this.panelDatabaseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDatabaseInfo.Controls.Add(this.labelSqlServer);
            this.panelDatabaseInfo.Controls.Add(this.labelPassphrase);
            this.panelDatabaseInfo.Controls.Add(this.textPassphrase);
            this.panelDatabaseInfo.Controls.Add(this.labelDatabase);
            this.panelDatabaseInfo.Controls.Add(this.labelRevisions);
            this.panelDatabaseInfo.Controls.Add(this.gridRevisions);
            this.panelDatabaseInfo.Controls.Add(this.labelDatabaseName);
            this.panelDatabaseInfo.Controls.Add(this.labelSqlServerName);
            this.panelDatabaseInfo.Location = new System.Drawing.Point(6, 20);
            this.panelDatabaseInfo.Name = "panelDatabaseInfo";
            this.panelDatabaseInfo.Size = new System.Drawing.Size(593, 177);
            this.panelDatabaseInfo.TabIndex = 4;
            // 
            // labelDatabaseName
            // 
            this.labelDatabaseName.AutoEllipsis = true;
            this.labelDatabaseName.Location = new System.Drawing.Point(72, 25);
            this.labelDatabaseName.Name = "labelDatabaseName";
            this.labelDatabaseName.Size = new System.Drawing.Size(200, 13);
            this.labelDatabaseName.TabIndex = 8;
            this.labelDatabaseName.Text = "Database name";
            // 
            // groupBoxFileInfo
            // 
            this.groupBoxFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFileInfo.Controls.Add(this.panelDatabaseInfo);
            this.groupBoxFileInfo.Location = new System.Drawing.Point(0, 47);
            this.groupBoxFileInfo.Name = "groupBoxFileInfo";
            this.groupBoxFileInfo.Size = new System.Drawing.Size(605, 203);
            this.groupBoxFileInfo.TabIndex = 9;
            this.groupBoxFileInfo.TabStop = false;
            this.groupBoxFileInfo.Text = "File Info";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(578, 19);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowse.TabIndex = 8;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // textFilePath
            // 
            this.textFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFilePath.BackColor = System.Drawing.SystemColors.Window;
            this.textFilePath.Location = new System.Drawing.Point(0, 20);
            this.textFilePath.Name = "textFilePath";
            this.textFilePath.ReadOnly = true;
            this.textFilePath.Size = new System.Drawing.Size(572, 21);
            this.textFilePath.TabIndex = 7;
            // 
            // labelRestoreFile
            // 
            this.labelRestoreFile.AutoSize = true;
            this.labelRestoreFile.Location = new System.Drawing.Point(0, 4);
            this.labelRestoreFile.Name = "labelRestoreFile";
            this.labelRestoreFile.Size = new System.Drawing.Size(157, 13);
            this.labelRestoreFile.TabIndex = 6;
            this.labelRestoreFile.Text = "SQL Cloud Backup file (source):";
            // 
            // SelectBackupFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxFileInfo);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textFilePath);
            this.Controls.Add(this.labelRestoreFile);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "SelectFileModel";
            this.Size = new System.Drawing.Size(605, 255);
            this.panelDatabaseInfo.ResumeLayout(false);
            this.panelDatabaseInfo.PerformLayout();
            this.groupBoxFileInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelSqlServer;
        private System.Windows.Forms.Label labelPassphrase;
        private System.Windows.Forms.TextBox textPassphrase;
        private System.Windows.Forms.Label labelDatabase;
        private System.Windows.Forms.Label labelRevisions;
        private EvteRio.Windows.iGridLib.iGrid gridRevisions;
        private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol0CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol0ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol1CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol1ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol2CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol2ColHdrStyle;
        private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol3CellStyle;
        private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol3ColHdrStyle;
        private System.Windows.Forms.Label labelSqlServerName;
        private System.Windows.Forms.Panel panelDatabaseInfo;
        private System.Windows.Forms.Label labelDatabaseName;
        private System.Windows.Forms.GroupBox groupBoxFileInfo;
        private TalreRix.GuiTool.UserControls.WaitingSplash waitingSplash;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textFilePath;
        private System.Windows.Forms.Label labelRestoreFile;
        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// Shared wizard state: the passphrase text and the chosen revision are written into it,
        /// and OnSuccess reads the loaded file's details from it.
        /// </summary>
        private readonly RestoreWizardData _Data;
        /// <summary>
        /// True while code sets checkbox values itself, so gridRevisions_AfterCommitEdit ignores
        /// those changes.
        /// </summary>
        private bool Block_AfterCommitEdit;

        /// <summary>
        /// InitializeComponent has to run before any control is touched. The extra file-name column
        /// is appended last, so it never shifts the indices of the four constant columns.
        /// </summary>
        public SelectBackupFileView(RestoreWizardData data)
        {
            _Data = data;

            InitializeComponent();

            bool showPassword = RegistryWorker.Instance.InternalVariables.ShowPasswords;
            textPassphrase.UseSystemPasswordChar = !showPassword;
            gridRevisions.RowMode = true;
            groupBoxFileInfo.Visible = false;

            LinkHandlers();
            // The waiting splash disables the whole view while it is shown.
            waitingSplash.SetDisabledControls(new Control[] {this});

            iGCol col = gridRevisions.Cols.Add();
            col.Text = "File name";
            col.Key = "FileName";
            col.CellStyle.ReadOnly = iGBool.True;
            col.Width = 150;
        }

        private void LinkHandlers()
        {
            buttonBrowse.Click += buttonBrowse_Click;
            gridRevisions.AfterCommitEdit += gridRevisions_AfterCommitEdit;
            textPassphrase.TextChanged += (sender, e) => { _Data.PassPhrase= textPassphrase.Text; };
        }


        /// <summary>
        /// Starts the file dialog from the current path. If that is blank, it starts from the
        /// folder last saved under the user's "Windows" registry key. After a file is picked, that
        /// file's folder is stored for next time. A failure while writing the registry is swallowed
        /// so that the pick still takes effect.
        /// </summary>
        void buttonBrowse_Click(object sender, EventArgs e)
        {
            string pathRestoreFileKey = "RestoreWizard_BackupsFolder";
            string restoreFilePath = textFilePath.Text.TrimEnd();
            if (String.IsNullOrEmpty(restoreFilePath))
            {
                using (RegistryKey key = RegistryWorker.Instance.GetRegistryKeyForUser("Windows"))
                {
                    restoreFilePath =
                        RegistryWorker.Instance.GetStringValue(key,
                                                               pathRestoreFileKey,
                                                               String.Empty);
                }
            }

            string fileName = _Data.RestoreHelper.BrowseFileForRestore(restoreFilePath);
            // An empty result means the dialog was cancelled, and the view is left as it was.
            if (String.IsNullOrEmpty(fileName))
            {
                return;
            }

            ChangeFileName(fileName);

            try
            {
                string pathFilename = Path.GetDirectoryName(fileName);
                using (RegistryKey key = RegistryWorker.Instance.GetRegistryKeyForUser("Windows"))
                {
                    RegistryWorker.Instance.SetValue(key,
                                                     pathRestoreFileKey,
                                                     pathFilename);
                }
            }
            catch (Exception) {}
        }


        public void ChangeFileName(string filename)
        {
            textFilePath.Text = filename;

            // The file info box appears only for a non-empty name, so passing an empty string
            // hides it.
            groupBoxFileInfo.Visible = !String.IsNullOrEmpty(filename);

            if (FileWasChanged != null)
            {
                FileWasChanged(this, new Args<string>(filename));
            }
        }

        /// <summary>
        /// Clears the path, the passphrase and the rows, and disables the inputs, so nothing left
        /// over from an earlier file can still be selected.
        /// </summary>
        public void OnFail(string error)
        {
            MsgBox.ShowError(ParentForm, error);

            textFilePath.Text = String.Empty;
            textPassphrase.Text = String.Empty;
            textPassphrase.Enabled = false;
            gridRevisions.Rows.Clear();

            gridRevisions.Enabled = false;
        }

        public void OnSuccess()
        {
            textFilePath.Text = _Data.RevisionInfo.FileName;
            textPassphrase.Text = String.Empty;
            labelSqlServerName.Text = _Data.RevisionInfo.SqlServerName;
            labelDatabaseName.Text = _Data.RevisionInfo.DbName;
            gridRevisions.Rows.Clear();

            //If the revision set is a single revision file and the single revision file is NOT in one of the storages (the file has been renamed)
            //  we must show the original filename
            gridRevisions.Cols["FileName"].Visible = _Data.RevisionInfo.LocalRevisionSet != null && _Data.RevisionInfo.LocalRevisionSet.Header.SingleRevisionInFile;

            // A row's checkbox is enabled only when that revision's file name matches this on-disk
            // name, compared case-insensitively. Example: on disk "db.bak", revision FileName
            // "C:\b\DB.BAK" gives "DB.BAK", which matches, so the row is enabled. A revision named
            // "other.bak" stays disabled. A revision with no file name falls back to the loaded
            // file's own name and therefore always matches.
            string fileNameOnDisk = Path.GetFileName(_Data.RevisionInfo.FileName);
            // The null test is part of the loop condition, so a null revision set leaves the grid
            // empty.
            for (int i = 0; _Data.RevisionInfo.LocalRevisionSet != null && i < _Data.RevisionInfo.LocalRevisionSet.Revisions.Count; i++)
            {
                SmallRevInfo item = _Data.RevisionInfo.LocalRevisionSet.Revisions[i];
                iGRow row = gridRevisions.Rows.Add();

                string original = String.IsNullOrEmpty(item.FileName) ? _Data.RevisionInfo.FileName : item.FileName;
                original = Path.GetFileName(original);
                bool enable = string.Compare(original, fileNameOnDisk, true) == 0;
                row.Cells[I_COL_CHECK].Enabled = enable ? iGBool.True : iGBool.False;
                row.Cells[I_COL_CHECK].Value = false;
                row.Cells[I_COL_DATE].Value = DataFormater.GetFormatDate(item.DateCreatedUtc.ToLocalTime());
                row.Cells[I_COL_BACKUP_TYPE].Value = EnumConvertor.BackupTypeToDesc(item.BackupType, item.StorageType);
                row.Cells[I_COL_SIZE].Value = DataFormater.GetFormatSize(item.BackupSize);
                row.Cells["FileName"].Value = original;
                // The Tag holds the SmallRevInfo, and SetDefaultCheck and CheckRevision cast it
                // back.
                row.Tag = item;
            }

            textPassphrase.Enabled = _Data.RevisionInfo.NeedDecrypt;
            gridRevisions.Enabled = true;

            groupBoxFileInfo.Visible = true;
            SetDefaultCheck(_Data.RevisionInfo.RevisionGuid);
        }

        /// <summary>
        /// First it checks the row whose RevisionGuid equals revisionId, whether or not that row's
        /// checkbox is enabled. If there is no such row, it checks the single enabled row, but only
        /// when exactly one row is enabled. Example: rows 0–2 where only row 2 is enabled gives
        /// cnt=1 and idx=2, so row 2 is checked. With zero enabled rows, or two or more, nothing is
        /// checked.
        /// </summary>
        private void SetDefaultCheck(Guid revisionId)
        {
            // Keeps the edit handler from reacting to these check values. CheckRevision is called
            // directly instead.
            Block_AfterCommitEdit = true;
            bool found = false;
            for (int i = 0; i < gridRevisions.Rows.Count; i++)
            {
                SmallRevInfo info = (SmallRevInfo) gridRevisions.Rows[i].Tag;
                if (revisionId == info.RevisionGuid)
                {
                    gridRevisions.Rows[i].Cells[I_COL_CHECK].Value = true;
                    CheckRevision(i, true);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                int idx = 0; int cnt = 0;
                for (int i = 0; i < gridRevisions.Rows.Count; i++)
                {
                    if (gridRevisions.Rows[i].Cells[I_COL_CHECK].Enabled == iGBool.True)
                    {
                        idx = i;
                        cnt++;
                    }
                }

                if (cnt == 1)
                {
                    gridRevisions.Rows[idx].Cells[I_COL_CHECK].Value = true;
                    CheckRevision(idx, true);
                }
            }
            Block_AfterCommitEdit = false;

            ScrollGridIntoView();
        }

        /// <summary>
        /// Without a vertical scrollbar, the bottom grid line is drawn with width 1. With a
        /// scrollbar, that line is hidden, and the grid scrolls so the first checked row comes to
        /// the top. The offset is the row index times the default row height, capped at Maximum.
        /// Example: row 5 at height 18 gives 90.
        /// </summary>
        private void ScrollGridIntoView()
        {
            if (!gridRevisions.VScrollBar.Visible)
            {
                gridRevisions.GridLines.HorizontalLastRow.Width = 1;
                return;
            }

            gridRevisions.GridLines.HorizontalLastRow.Width = 0;

            //find default rowindex
            int idx = 0;
            for (; idx < gridRevisions.Rows.Count; idx++)
            {
                if (Convert.ToBoolean(gridRevisions.Rows[idx].Cells[I_COL_CHECK].Value))
                {
                    break;
                }
            }

            // The first row is already at the top, so no scrolling is needed.
            if (idx == 0)
            {
                return;
            }

            gridRevisions.VScrollBar.Value = Math.Min(gridRevisions.VScrollBar.Maximum, idx * gridRevisions.DefaultRow.Height);
        }

        private void gridRevisions_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
        {
            // Only changes to the checkbox column count, and only when they come from the user
            // rather than from code.
            if (e.ColIndex != I_COL_CHECK || Block_AfterCommitEdit)
            {
                return;
            }

            bool value = (bool) gridRevisions.Cells[e.RowIndex, I_COL_CHECK].Value;
            CheckRevision(e.RowIndex, value);
        }

        /// <summary>
        /// A true value selects the row's revision in RevisionInfo and clears every other row's
        /// checkbox, so at most one row stays checked. A false value resets RevisionInfo, which
        /// leaves no revision chosen.
        /// </summary>
        private void CheckRevision(int rowIndex, bool value)
        {
            if (value)
            {
                _Data.RevisionInfo.SelectLocalRevisionFromList((SmallRevInfo) gridRevisions.Rows[rowIndex].Tag);
                Block_AfterCommitEdit = true;
                foreach (iGRow row in gridRevisions.Rows)
                {
                    if (row.Index != rowIndex)
                    {
                        row.Cells[I_COL_CHECK].Value = false;
                    }
                }
                Block_AfterCommitEdit = false;
            }
            else
            {
                _Data.RevisionInfo.Reset();
            }
        }
    }
}
