/*
 * Shows a wizard page where the user picks a backup destination file, compression, encryption with
 * a passphrase, backup type and the copy-only option. The constructor builds the controls, loads
 * the starting values from the shared BackupWizardData, and only then attaches the handlers. From
 * then on, every control change is written straight back into that data object. Choosing a file
 * through the browse button raises BackupFileWasSelected. AfterStorageInfoRetrieving then takes
 * the result of analysing that file: it either rejects the file and hides the options panel, or
 * shows the panel with the file's details applied.
 */
namespace TalreRix.GuiTool.Wizards.Backup.PageView
{
    using System;
    using System.Windows.Forms;
    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.UiHelpers.RestoreWizard;
    using TalreRix.GuiTool.UserControls.General;
    using TalreRix.GuiTool.Utils;
    using TalreRix.SharedLocalBLL;
    using TalreRix.SharedLocalBLL.BackupDB;
    using TalreRix.StorageSharedTypes;
    using TalreRix.SharedLocalBLL.DAL;
    using TalreRix.SharedLocalBLL.DALSerializable;
    using TalreRix.SharedTypes.Storage;

    internal class BackupOptionsPageView : UserControl
    {
        #region Designer

        private TextBox textPassphrase;
        private CheckBox checkEncrypt;
        private System.Windows.Forms.Panel panelStorageOptions;
        private System.Windows.Forms.RadioButton radioDiffBackup;
        private System.Windows.Forms.RadioButton radioLogBackup;
        private System.Windows.Forms.Panel panelInformer;
        private SimpleInformer informer;
        private System.Windows.Forms.RadioButton radioFullBackup;
        private System.Windows.Forms.Panel panelBackupType;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.GroupBox gbBackupType;
        private CheckBoxInfo checkCopyOnly;
        private System.Windows.Forms.GroupBox gb;
        private System.Windows.Forms.Panel panelOptions;
        private System.Windows.Forms.Panel panelContent;
        internal Button buttonBrowse;
        private TextBox textFileName;
        private Label labelFileName;
        private System.Windows.Forms.Panel panelFileName;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupOptionsPageView));
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.checkEncrypt = new System.Windows.Forms.CheckBox();
            this.panelStorageOptions = new System.Windows.Forms.Panel();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.textConfirm = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.checkCompress = new System.Windows.Forms.CheckBox();
            this.radioDiffBackup = new System.Windows.Forms.RadioButton();
            this.radioLogBackup = new System.Windows.Forms.RadioButton();
            this.panelInformer = new System.Windows.Forms.Panel();
            this.informer = new TalreRix.GuiTool.UserControls.General.SimpleInformer();
            this.radioFullBackup = new System.Windows.Forms.RadioButton();
            this.panelBackupType = new System.Windows.Forms.Panel();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.gbBackupType = new System.Windows.Forms.GroupBox();
            this.gb = new System.Windows.Forms.GroupBox();
            this.checkCopyOnly = new TalreRix.GuiTool.UserControls.General.CheckBoxInfo();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textFileName = new System.Windows.Forms.TextBox();
            this.labelFileName = new System.Windows.Forms.Label();
            this.panelFileName = new System.Windows.Forms.Panel();
            this.panelStorageOptions.SuspendLayout();
            this.panelInformer.SuspendLayout();
            this.panelBackupType.SuspendLayout();
            this.gbBackupType.SuspendLayout();
            this.gb.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelFileName.SuspendLayout();
            this.SuspendLayout();
            // 
            // textPassphrase
            // 
            this.textPassphrase.Enabled = false;
            this.textPassphrase.Location = new System.Drawing.Point(134, 53);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(210, 21);
            this.textPassphrase.TabIndex = 4;
            // 
            // checkEncrypt
            // 
            this.checkEncrypt.AutoSize = true;
            this.checkEncrypt.Location = new System.Drawing.Point(10, 32);
            this.checkEncrypt.Name = "checkEncrypt";
            this.checkEncrypt.Size = new System.Drawing.Size(63, 17);
            this.checkEncrypt.TabIndex = 2;
            this.checkEncrypt.Text = "&Encrypt";
            this.checkEncrypt.UseVisualStyleBackColor = true;
            // 
            // panelStorageOptions
            // 
            this.panelStorageOptions.Controls.Add(this.labelConfirm);
            this.panelStorageOptions.Controls.Add(this.textConfirm);
            this.panelStorageOptions.Controls.Add(this.labelPassphrase);
            this.panelStorageOptions.Controls.Add(this.checkCompress);
            this.panelStorageOptions.Controls.Add(this.textPassphrase);
            this.panelStorageOptions.Controls.Add(this.checkEncrypt);
            this.panelStorageOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStorageOptions.Location = new System.Drawing.Point(0, 0);
            this.panelStorageOptions.Name = "panelStorageOptions";
            this.panelStorageOptions.Size = new System.Drawing.Size(512, 118);
            this.panelStorageOptions.TabIndex = 2;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(26, 80);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new System.Drawing.Size(102, 13);
            this.labelConfirm.TabIndex = 5;
            this.labelConfirm.Text = "C&onfirm passphrase";
            // 
            // textConfirm
            // 
            this.textConfirm.Enabled = false;
            this.textConfirm.Location = new System.Drawing.Point(134, 77);
            this.textConfirm.Name = "textConfirm";
            this.textConfirm.Size = new System.Drawing.Size(210, 21);
            this.textConfirm.TabIndex = 6;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(26, 56);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Size = new System.Drawing.Size(91, 13);
            this.labelPassphrase.TabIndex = 3;
            this.labelPassphrase.Text = "Enter &passphrase";
            // 
            // checkCompress
            // 
            this.checkCompress.AutoSize = true;
            this.checkCompress.Checked = true;
            this.checkCompress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCompress.Location = new System.Drawing.Point(10, 9);
            this.checkCompress.Name = "checkCompress";
            this.checkCompress.Size = new System.Drawing.Size(73, 17);
            this.checkCompress.TabIndex = 1;
            this.checkCompress.Text = "&Compress";
            this.checkCompress.UseVisualStyleBackColor = true;
            // 
            // radioDiffBackup
            // 
            this.radioDiffBackup.AutoSize = true;
            this.radioDiffBackup.Location = new System.Drawing.Point(128, 4);
            this.radioDiffBackup.Name = "radioDiffBackup";
            this.radioDiffBackup.Size = new System.Drawing.Size(78, 17);
            this.radioDiffBackup.TabIndex = 2;
            this.radioDiffBackup.Text = "Differential";
            this.radioDiffBackup.UseVisualStyleBackColor = true;
            // 
            // radioLogBackup
            // 
            this.radioLogBackup.AutoSize = true;
            this.radioLogBackup.Location = new System.Drawing.Point(265, 4);
            this.radioLogBackup.Name = "radioLogBackup";
            this.radioLogBackup.Size = new System.Drawing.Size(104, 17);
            this.radioLogBackup.TabIndex = 3;
            this.radioLogBackup.Text = "Transaction Log ";
            this.radioLogBackup.UseVisualStyleBackColor = true;
            // 
            // panelInformer
            // 
            this.panelInformer.Controls.Add(this.informer);
            this.panelInformer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInformer.Location = new System.Drawing.Point(3, 43);
            this.panelInformer.Name = "panelInformer";
            this.panelInformer.Size = new System.Drawing.Size(506, 32);
            this.panelInformer.TabIndex = 58;
            // 
            // informer
            // 
            this.informer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.informer.BackColor = System.Drawing.SystemColors.Info;
            this.informer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.informer.InfoText = "<Info text>";
            this.informer.Location = new System.Drawing.Point(9, 3);
            this.informer.Name = "informer";
            this.informer.Picture = ((System.Drawing.Image)(resources.GetObject("informer.Picture")));
            this.informer.Size = new System.Drawing.Size(489, 27);
            this.informer.TabIndex = 54;
            this.informer.Visible = false;
            // 
            // radioFullBackup
            // 
            this.radioFullBackup.AutoSize = true;
            this.radioFullBackup.Checked = true;
            this.radioFullBackup.Location = new System.Drawing.Point(7, 4);
            this.radioFullBackup.Name = "radioFullBackup";
            this.radioFullBackup.Size = new System.Drawing.Size(44, 17);
            this.radioFullBackup.TabIndex = 1;
            this.radioFullBackup.TabStop = true;
            this.radioFullBackup.Text = "Full ";
            this.radioFullBackup.UseVisualStyleBackColor = true;
            // 
            // panelBackupType
            // 
            this.panelBackupType.Controls.Add(this.radioFullBackup);
            this.panelBackupType.Controls.Add(this.radioDiffBackup);
            this.panelBackupType.Controls.Add(this.radioLogBackup);
            this.panelBackupType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBackupType.Location = new System.Drawing.Point(3, 17);
            this.panelBackupType.Name = "panelBackupType";
            this.panelBackupType.Size = new System.Drawing.Size(506, 26);
            this.panelBackupType.TabIndex = 18;
            // 
            // labelSeparator
            // 
            this.labelSeparator.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSeparator.Location = new System.Drawing.Point(0, 196);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(512, 10);
            this.labelSeparator.TabIndex = 48;
            // 
            // gbBackupType
            // 
            this.gbBackupType.Controls.Add(this.panelInformer);
            this.gbBackupType.Controls.Add(this.panelBackupType);
            this.gbBackupType.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbBackupType.Location = new System.Drawing.Point(0, 118);
            this.gbBackupType.Name = "gbBackupType";
            this.gbBackupType.Size = new System.Drawing.Size(512, 78);
            this.gbBackupType.TabIndex = 3;
            this.gbBackupType.TabStop = false;
            this.gbBackupType.Text = "Backup &Type";
            // 
            // gb
            // 
            this.gb.Controls.Add(this.checkCopyOnly);
            this.gb.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb.Location = new System.Drawing.Point(0, 206);
            this.gb.Name = "gb";
            this.gb.Size = new System.Drawing.Size(512, 45);
            this.gb.TabIndex = 4;
            this.gb.TabStop = false;
            this.gb.Text = "Backup &Options";
            // 
            // checkCopyOnly
            // 
            this.checkCopyOnly.AutoSize = true;
            this.checkCopyOnly.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkCopyOnly.Caption = "COPY_ONLY";
            this.checkCopyOnly.Checked = false;
            this.checkCopyOnly.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkCopyOnly.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkCopyOnly.Location = new System.Drawing.Point(10, 20);
            this.checkCopyOnly.Name = "checkCopyOnly";
            this.checkCopyOnly.Size = new System.Drawing.Size(101, 17);
            this.checkCopyOnly.TabIndex = 23;
            this.checkCopyOnly.Tooltip = null;
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.gb);
            this.panelOptions.Controls.Add(this.labelSeparator);
            this.panelOptions.Controls.Add(this.gbBackupType);
            this.panelOptions.Controls.Add(this.panelStorageOptions);
            this.panelOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOptions.Location = new System.Drawing.Point(0, 0);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(512, 296);
            this.panelOptions.TabIndex = 47;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.panelOptions);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 30);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(512, 296);
            this.panelContent.TabIndex = 16;
            this.panelContent.Visible = false;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(485, 1);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(27, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // textFileName
            // 
            this.textFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textFileName.Location = new System.Drawing.Point(60, 2);
            this.textFileName.Name = "textFileName";
            this.textFileName.ReadOnly = true;
            this.textFileName.Size = new System.Drawing.Size(416, 21);
            this.textFileName.TabIndex = 2;
            // 
            // labelFileName
            // 
            this.labelFileName.AutoSize = true;
            this.labelFileName.Location = new System.Drawing.Point(3, 5);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(52, 13);
            this.labelFileName.TabIndex = 1;
            this.labelFileName.Text = "&File name";
            // 
            // panelFileName
            // 
            this.panelFileName.Controls.Add(this.buttonBrowse);
            this.panelFileName.Controls.Add(this.textFileName);
            this.panelFileName.Controls.Add(this.labelFileName);
            this.panelFileName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFileName.Location = new System.Drawing.Point(0, 0);
            this.panelFileName.Name = "panelFileName";
            this.panelFileName.Size = new System.Drawing.Size(512, 30);
            this.panelFileName.TabIndex = 0;
            // 
            // BackupOptionsPageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelFileName);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "BackupOptionsPageView";
            this.Size = new System.Drawing.Size(512, 326);
            this.panelStorageOptions.ResumeLayout(false);
            this.panelStorageOptions.PerformLayout();
            this.panelInformer.ResumeLayout(false);
            this.panelBackupType.ResumeLayout(false);
            this.panelBackupType.PerformLayout();
            this.gbBackupType.ResumeLayout(false);
            this.gb.ResumeLayout(false);
            this.gb.PerformLayout();
            this.panelOptions.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelFileName.ResumeLayout(false);
            this.panelFileName.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Wizard state shared with the other pages; the handlers in LinkHandlers write every user
        /// edit into it.
        /// </summary>
        private BackupWizardData _Data;
        private System.Windows.Forms.CheckBox checkCompress;
        private System.Windows.Forms.Label labelPassphrase;
        private System.Windows.Forms.Label labelConfirm;
        private System.Windows.Forms.TextBox textConfirm;
        
        /// <summary>
        /// Raised only after a name has been chosen and turned into a UNC path; the sender is the
        /// parent form, not this control.
        /// </summary>
        public event EventHandler BackupFileWasSelected;

        public BackupOptionsPageView(BackupWizardData data)
        {
            this._Data = data;
            this.InitializeComponent();

            RegistryWorker.InternalVariablesData intVar = RegistryWorker.Instance.InternalVariables;
            bool showPassword = intVar.ShowPasswords;

            // Both passphrase boxes are masked unless the ShowPasswords internal variable in the
            // registry is set.
            textPassphrase.UseSystemPasswordChar = textConfirm.UseSystemPasswordChar = !showPassword;

            SetTexts();
            // Runs before LinkHandlers, so loading the initial values cannot trigger the handlers
            // that write back into _Data.
            this.UpdateView(data);
            this.LinkHandlers();
        }

        private void UpdateView(BackupWizardData data)
        {
            this.checkCompress.Checked = data.Compress;
            // One chained assignment ties the checkbox and the enabled state of both passphrase
            // rows to data.Encrypt, matching what the CheckedChanged handler does later.
            this.checkEncrypt.Checked = 
                this.textPassphrase.Enabled = 
                this.labelPassphrase.Enabled = 
                this.textConfirm.Enabled = 
                this.labelConfirm.Enabled = 
                data.Encrypt;
            this.textPassphrase.Text = data.Passphrase;
        }

        private void SetTexts()
        {
            this.checkCopyOnly.Tooltip = "A copy-only backup is a SQL Server backup that is independent of the sequence of conventional SQL Server backups.\r\n" +
                "Usually, taking a backup changes the database and affects how later backups are restored. However, occasionally,\r\n" +
                "it is useful to take a backup for a special purpose without affecting the overall backup and restore procedures\r\n" +
                "for the database. Copy-only backups serve this purpose.";
        }

        private void LinkHandlers()
        {
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.checkEncrypt.CheckedChanged += (s, e) =>
            {
                CheckBox cb = s as CheckBox;
                this.textPassphrase.Enabled = this.labelPassphrase.Enabled = this.textConfirm.Enabled = this.labelConfirm.Enabled = cb.Checked;
                this._Data.Encrypt = cb.Checked;
            };
            this.textPassphrase.TextChanged += (sender, e) =>
                this._Data.Passphrase = this.textPassphrase.Text;

            this.textConfirm.TextChanged += (sender, e) =>
                this._Data.PassphraseConfirm = this.textConfirm.Text;

            this.checkCompress.CheckedChanged += (sender, e) =>
                this._Data.Compress = this.checkCompress.Checked;

            this.textFileName.TextChanged += (sender, e) =>
                this._Data.RevisionFileName = this.textFileName.Text;

            // One handler is shared by all three radio buttons and reads all three instead of the
            // sender, so whichever button fires, BackupType reflects the current choice; the
            // precedence is log, then differential, otherwise full.
            EventHandler backupTypeEh = (sender, e) =>
                this._Data.BackupType =
                    this.radioLogBackup.Checked ? RevBackupType.TransactionLog :
                    this.radioDiffBackup.Checked ? RevBackupType.Differential :
                    RevBackupType.Full;

            radioLogBackup.CheckedChanged += backupTypeEh;
            radioFullBackup.CheckedChanged += backupTypeEh;
            radioDiffBackup.CheckedChanged += backupTypeEh;

            this.checkCopyOnly.CheckedChanged += (sender, e) => this._Data.CopyOnly = this.checkCopyOnly.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            AgentWrapper agent = _Data.SelectedAgent;
            AgentFsAdapterForRestore adapter = new AgentFsAdapterForRestore(this._Data.SqlServerActor, this.ParentForm);

            // set default file name
            string name = textFileName.Text.Trim();
            // With no name entered yet, the proposed name is built from the instance, the
            // database, the full-backup extension and the current time, whichever backup type is
            // selected.
            if (string.IsNullOrEmpty(name))
            {
                string extension = StorageFileNameGenerator.BackupTypeToShortString(RevBackupType.Full, RevStorageType.Talrerix);
                name = StorageFileNameGenerator.GetFileNameWithTemplate(_Data.ConnectionSettings.Instance, this._Data.ConnectionSettings.Database, extension, StorageFileNameGenerator.StandardTemplate, DateTime.Now, true);
            }

            name = adapter.BrowseForTalrerixDestination("Save backup as", name, false);

            // A null or empty result from the browse dialog leaves the current file name and _Data
            // untouched.
            if (string.IsNullOrEmpty(name))
                return;

            MappedDriveResolver resolver = new MappedDriveResolver();
            try
            {
                name = resolver.ResolveToUNC(name);
            }
            catch (Exception ex)
            {
                // If the UNC conversion fails, the exception is shown and neither the text box nor
                // the event is updated.
                MsgBox.ShowException(this, string.Empty, ex);
                return;
            }

            // Setting the text also stores RevisionFileName in _Data through the TextChanged
            // handler.
            textFileName.Text = name;

            if (this.BackupFileWasSelected != null)
                this.BackupFileWasSelected(this.ParentForm, EventArgs.Empty);
        }

        public void AfterStorageInfoRetrieving(ServiceQueryResult<RevFileInfo_ViewContent> oResult)
        {
            IWizardInformer informer = this.ParentForm as IWizardInformer;
            if (!string.IsNullOrEmpty(oResult.Error))
            {
                informer.ShowError(string.Format("An error occurred when analyzed the file: \r\n{0}", oResult.Error));
                // Clearing the text box also empties _Data.RevisionFileName through its
                // TextChanged handler, and hiding panelContent keeps the options out of reach
                // until a usable file is chosen.
                this.textFileName.Text = string.Empty;
                this.panelContent.Visible = false;
            }
            else if (oResult.Value.FileExists && oResult.Value.StorageInfo != null && oResult.Value.StorageInfo.SingleRevisionInFile)
            {
                informer.ShowInformation("The specified backup file cannot store multiple backups.");
                this.textFileName.Text = string.Empty;
                this.panelContent.Visible = false;
            }
            else
            {
                this.ApplyFileContent(oResult);
            }
        }

        private void ApplyFileContent(ServiceQueryResult<RevFileInfo_ViewContent> result)
        {
            this._Data.HasNotUploadedRevisions = result.Value != null && result.Value.HasNotUploadedRevisions;
            this._Data.RevFileStorageInfo = result.Value.StorageInfo;
            this.SetStorageParameters();

            this.panelContent.Visible = true;
        }

        /// <summary>
        /// Enables the Compress and Encrypt checkboxes again once a file has been analysed.
        /// </summary>
        private void SetStorageParameters()
        {
            bool fileExists = false;
            this.checkCompress.Enabled = this.checkEncrypt.Enabled = !fileExists;

            if (fileExists)
            {
                this.checkEncrypt.Checked = this._Data.RevFileStorageInfo != null && ((this._Data.RevFileStorageInfo.ChainNodes & StorageChainNodes.Encryption) != 0);
                this.checkCompress.Checked = this._Data.RevFileStorageInfo != null && ((this._Data.RevFileStorageInfo.ChainNodes & StorageChainNodes.Compression) != 0);
            }
        }

        public bool CanBackupTransactionLog
        {
            set
            {
                this.radioLogBackup.Enabled = value;
                // If log backups become unavailable while the log option is selected, the
                // selection moves to Full, and backupTypeEh then updates _Data.BackupType.
                if (!value && this.radioLogBackup.Checked)
                    this.radioFullBackup.Checked = true;

                this.informer.Visible = !value;
                informer.InfoText = "Transaction log backups are not allowed for databases in a simple recovery model.";
                // The group box grows to fit the informer or shrinks to hide it. With the designer
                // layout, panelInformer.Top is 43 (17 + 26), so the height is 43 + 27 + 10 = 80
                // when shown and 43 + 5 = 48 when hidden.
                if (!value)
                    gbBackupType.Height = this.panelInformer.Top + this.informer.Height + 10;
                else
                    gbBackupType.Height = this.panelInformer.Top + 5;
            }
        }
    }
}
