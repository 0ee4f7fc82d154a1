/*
 * Edits the destination settings of a backup schedule held in a shared ScheduleWizardData object:
 * root folder, file name template, backupset rules, compression and encryption. UpdateView copies
 * the data into the controls with the _NowUpdating flag raised, so the change handlers wired in
 * LinkHandlers do not write those values straight back. After that, each handler writes one user
 * edit into the same data object. OnChangeStorageFileType links three settings: the single-file
 * choice, the deduplicate choice and the list of recreation periods. It can change other controls,
 * and those changes fire further handlers.
 */
namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    using SharedLocalBLL;

    using SharedLocalBLL.BackupDB;

    using Forms;

    using SharedLocalBLL.DAL;

    using GuiTool;

    using StorageSharedTypes;

    using UserControls.General;

    /// <summary>
    /// A view for the Destination page of the schedule wizard.
    /// </summary>
    internal class DestinationPageView : UserControl
    {
        /// <summary>
        /// A <see cref="ScheduleWizardData"/> structure that is displayed in the view.
        /// </summary>
        private readonly ScheduleWizardData _Data;

        /// <summary>
        /// Available storage file recreation periods.
        /// </summary>
        private List<RecreateTypeItem> avaiableRecreationPeriods;

        /// <summary>
        /// Designer components container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public DestinationPageView(ScheduleWizardData data)
        {
            // The designer controls must exist before anything below touches them.
            this.InitializeComponent();

            // When ShowPasswords is false, the chained assignment masks both passphrase boxes with
            // the system password character.
            var showPasswords = RegistryWorker.Instance.InternalVariables.ShowPasswords;
            this.textPassphrase.UseSystemPasswordChar = this.textConfirm.UseSystemPasswordChar = !showPasswords;

            this.SetTexts();

            // _Data is assigned before LinkHandlers because every handler reads or writes it. The
            // controls stay empty until the owner calls UpdateView.
            this._Data = data;
            this.LinkHandlers();
        }

        /// <summary>
        /// Set some texts used in the view.
        /// </summary>
        private void SetTexts()
        {
            this.labelTemplateTooltip.Tooltip =
                "The following substitutions are available:\r\n" +
                "%db - database name\r\n" +
                "%type - backup type (full, diff, log)\r\n" +
                "%YYYY - year\r\n" +
                "%MM - month\r\n" +
                "%DD - day\r\n" +
                "%HH - hours\r\n" +
                "%mm - minutes";

            this.checkAllBackupsToSingleFile.Tooltip =
                "When this option is selected, all backups of a single backupset are stored in a single file.\r\n" +
                "This option must be switched OFF if you want to upload backups to FTP.";

            this.informerCreateNewBackupset.Tooltip = "Specify how often the program creates full non-deduplicated backup.\r\n" +
                "Full non-deduplicated backups require more disk space to store\r\nbut provides highest level of reliability.";

            this.checkDeduplicate.Tooltip = "When this option is selected, only database pages that were changed\r\n" +
                "since previous full backup are stored to disk. To restore a de-duplicated full backup\r\n" +
                "you need a full non-deduplicated backup and all consecutive full de-duplicated backups.";
        }

        /// <summary>
        /// Update the view if data in <see cref="ScheduleWizardData"/> has been changed.
        /// </summary>
        public void UpdateView()
        {
            // Keeps every handler from writing partially loaded values back into _Data while the
            // controls are filled.
            this._NowUpdating = true;

            this.textRootPath.Text = this._Data.BackupRootFolder;
            this.checkCreateSubFolder.Checked = this._Data.CreateSubFolder;
            this.textTemplate.Text = this._Data.Template;
            this.checkAllBackupsToSingleFile.Checked = this._Data.AllBackupsToSingleFile;
            // Chained assignment: NeedAutoDeleteStorageFile sets the checkbox and enables the
            // count label, second label and up-down together.
            this.labelStoreLocallyLast.Enabled = this.labelStoreLocallyLast2.Enabled = this.upDownBackupsetCount.Enabled = this.checkAutoDeleteBackups.Checked = this._Data.NeedAutoDeleteStorageFile;
            // Runs before the combo selection below, because it fills the combo on the first call,
            // when avaiableRecreationPeriods is still null.
            this.OnChangeStorageFileType();

            this.checkCompress.Checked = this._Data.Compress;
            this.checkEncrypt.Checked = this._Data.Encrypt;
            // The passphrase boxes are filled only when encryption is on; otherwise they keep
            // whatever text they already had.
            if (this._Data.Encrypt)
            {
                this.textPassphrase.Text = this.textConfirm.Text = this._Data.Passphrase;
            }

            this.labelPassphrase.Enabled = this.textPassphrase.Enabled = this.labelConfirm.Enabled = this.textConfirm.Enabled = this._Data.Encrypt;

            // Finds the item whose Value matches the stored period, falling back to index 0.
            // Example: with the five-item list and a Week period, the loop stops at i = 2. With
            // the single "Always" list, the result is always 0.
            var selectedBackupIntervalIndex = 0;
            for (var i = 0; i < this.comboNewFileCreateType.Items.Count; i++)
            {
                var item = (RecreateTypeItem)this.comboNewFileCreateType.Items[i];
                if (item.Value == this._Data.StorageRecreationPeriod)
                {
                    selectedBackupIntervalIndex = i;
                    break;
                }
            }

            this.comboNewFileCreateType.SelectedIndex = selectedBackupIntervalIndex;

            // A count of zero or less shows 2. Any other value must fit the 1 to 1000 range set on
            // the up-down in InitializeComponent.
            if (this._Data.StoredBackupsetCount > 0)
            {
                this.upDownBackupsetCount.Value = this._Data.StoredBackupsetCount;
            }
            else
            {
                this.upDownBackupsetCount.Value = 2;
            }

            this.checkDeduplicate.Checked = this._Data.Deduplicate;

            // The preview is refreshed explicitly because the template handler, which normally
            // does this, is suppressed here.
            this.UpdatePreview();

            this._NowUpdating = false;
        }

        /// <summary>
        /// Initialize the combobox storage file recreation period with data.
        /// </summary>
        /// <param name="canSelect">Is it possible to select a value yourself?</param>
        private void FillMeasures(bool canSelect)
        {
            // When selectable, Undefined is shown as the "Select" placeholder. Otherwise the only
            // entry, "Always", also maps to Undefined, so the stored period ends up Undefined
            // either way.
            if (canSelect)
            {
                this.avaiableRecreationPeriods = new List<RecreateTypeItem>
                {
                    new RecreateTypeItem("Select",     TypeCreateNewStorageFile.Undefined),
                    new RecreateTypeItem("Daily",      TypeCreateNewStorageFile.Day),
                    new RecreateTypeItem("Weekly",     TypeCreateNewStorageFile.Week),
                    new RecreateTypeItem("Biweekly",   TypeCreateNewStorageFile.Biweek),
                    new RecreateTypeItem("Monthly",    TypeCreateNewStorageFile.Month),
                };
            }
            else
            {
                this.avaiableRecreationPeriods = new List<RecreateTypeItem>
                {
                    new RecreateTypeItem("Always",             TypeCreateNewStorageFile.Undefined),
                };
            }

            // Rebinding replaces the combo's items. DisplayMember and ValueMember must match the
            // property names of RecreateTypeItem.
            this.comboNewFileCreateType.DataSource    = this.avaiableRecreationPeriods;
            this.comboNewFileCreateType.DisplayMember = "Text";
            this.comboNewFileCreateType.ValueMember   = "Value";
        }

        /// <summary>
        /// When UI has been changed, save it into the memory structure.
        /// </summary>
        private void LinkHandlers()
        {
            this.buttonBrowse.Click += (s, e) =>
            {
                // Browses folders on the SQL Server's machine through its agent's query executor,
                // starting from the current path. The using block disposes the dialog.
                using (var dialog = RemoteFileSystemDialog.BrowseFolder(this._Data.SqlServerActor.Agent.QueryExecutor, this.textRootPath.Text))
                {
                    dialog.Text += " - " + this._Data.SqlServerActor.SqlServerInfo.DisplayName;
                    if (dialog.ShowDialogFrom(this) == DialogResult.OK)
                    {
                        // Setting the text fires the TextChanged handler below, which stores the
                        // folder in _Data.
                        this.textRootPath.Text = dialog.SelectedFolder;
                    }
                }
            };

            this.textRootPath.TextChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                // Stored values are trimmed, so leading or trailing spaces typed by the user never
                // reach the data.
                this._Data.BackupRootFolder = ((TextBox)s).Text.Trim();
            };

            this.checkCreateSubFolder.CheckedChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.CreateSubFolder = ((CheckBox)s).Checked;
            };

            this.textTemplate.TextChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.Template = ((TextBox)s).Text.Trim();
                // Keeps the preview in step with each template edit.
                this.UpdatePreview();
            };

            this.checkAllBackupsToSingleFile.CheckedChanged += (sender, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.AllBackupsToSingleFile = ((CheckBoxInfo)sender).Checked;
                // Switching single-file storage can change the deduplicate box, the period list
                // and the template.
                this.OnChangeStorageFileType();
            };

            this.checkCompress.CheckedChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.Compress = ((CheckBox)s).Checked;
            };

            this.checkEncrypt.CheckedChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                // Chained assignment: stores Encrypt in _Data and enables or disables the
                // passphrase and confirm fields to match.
                this.labelPassphrase.Enabled = this.textPassphrase.Enabled = this.labelConfirm.Enabled = this.textConfirm.Enabled = this._Data.Encrypt = ((CheckBox)s).Checked;
            };

            this.textPassphrase.TextChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.Passphrase = ((TextBox)s).Text.Trim();
            };

            this.textConfirm.TextChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                // The confirmation is stored separately from the passphrase; nothing here compares
                // the two.
                this._Data.PassphraseConfirm = ((TextBox)s).Text.Trim();
            };

            this.comboNewFileCreateType.SelectedValueChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                // An index of -1 (no selection) is forced back to the first item before the value
                // is read.
                if (this.comboNewFileCreateType.SelectedIndex == -1)
                {
                    this.comboNewFileCreateType.SelectedIndex = 0;
                }

                var item = (RecreateTypeItem)this.comboNewFileCreateType.SelectedItem;
                if (item != null)
                {
                    // The null check skips the write when the combo has no selected item.
                    this._Data.StorageRecreationPeriod = item.Value;
                }
            };

            this.upDownBackupsetCount.ValueChanged += (s, e) =>
            {
                if (this._NowUpdating) return;

                // NumericUpDown.Value is a decimal; the control has no decimal places, so the cast
                // to int drops nothing.
                this._Data.StoredBackupsetCount = (int)((NumericUpDown)s).Value;
            };

            this.checkAutoDeleteBackups.CheckedChanged += (sender, e) =>
            {
                if (this._NowUpdating) return;

                // Chained assignment: the checkbox state goes to _Data and also enables the count
                // controls.
                this._Data.NeedAutoDeleteStorageFile = this.labelStoreLocallyLast.Enabled = this.labelStoreLocallyLast2.Enabled = this.upDownBackupsetCount.Enabled = this.checkAutoDeleteBackups.Checked;
            };

            this.checkDeduplicate.CheckedChanged += (sender, e) =>
            {
                if (this._NowUpdating) return;

                this._Data.Deduplicate = this.checkDeduplicate.Checked;
                // Deduplication affects whether a recreation period can be chosen, so the combo
                // state is recomputed.
                this.OnChangeStorageFileType();
            };
        }

        /// <summary>
        /// Update backup file name example preview.
        /// </summary>
        private void UpdatePreview()
        {
            // The preview uses a fixed sample: instance "instance", database "YourDatabaseName", a
            // full backup to file-system storage, and the current time.
            var backupType   = StorageFileNameGenerator.BackupTypeToShortString(RevBackupType.Full, RevStorageType.Fs);
            this.textPreview.Text = StorageFileNameGenerator.GetFileNameWithTemplate("instance", "YourDatabaseName", backupType, this.textTemplate.Text.Trim(), DateTime.Now, true);
        }

        /// <summary>
        /// Show control correspondent to the current storage file type.
        /// </summary>
        private void OnChangeStorageFileType()
        {
            var allBackupsToSingleFile = this._Data.AllBackupsToSingleFile;
            // Deduplicate can be changed only when backups are not stored in a single file.
            this.checkDeduplicate.Enabled = !allBackupsToSingleFile;
            var canSelect = allBackupsToSingleFile || this._Data.Deduplicate;
            // The list is rebuilt only when the enabled state flips or has never been filled, so
            // an existing selection is not replaced without need.
            if (this.comboNewFileCreateType.Enabled != canSelect || this.avaiableRecreationPeriods == null)
            {
                this.comboNewFileCreateType.Enabled = canSelect;
                this.FillMeasures(canSelect);
            }

            var template = this.textTemplate.Text.Trim();
            if (allBackupsToSingleFile)
            {
                // Single-file storage forces deduplication on. Outside UpdateView this fires the
                // deduplicate handler, which re-enters this method once.
                this.checkDeduplicate.Checked = true;

                // Only the standard templates are swapped, so a custom template the user typed is
                // left alone. Single-file storage drops the type variant; separate files get it
                // back.
                if (template == StorageFileNameGenerator.StandardTemplateWithType)
                {
                    this.textTemplate.Text = StorageFileNameGenerator.StandardTemplate;
                }
            }
            else
            {
                if (template == StorageFileNameGenerator.StandardTemplate)
                {
                    this.textTemplate.Text = StorageFileNameGenerator.StandardTemplateWithType;
                }
            }
        }

        /// <summary>
        /// Dispose default components.
        /// </summary>
        /// <param name="disposing">True to release the designer components.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container only on explicit disposal, then lets the
            // base class release the controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textPreview = new System.Windows.Forms.TextBox();
            this.upDownBackupsetCount = new System.Windows.Forms.NumericUpDown();
            this.comboNewFileCreateType = new System.Windows.Forms.ComboBox();
            this.labelCreateNewStorageFile = new System.Windows.Forms.Label();
            this.textTemplate = new System.Windows.Forms.TextBox();
            this.labelFileNameTemplate = new System.Windows.Forms.Label();
            this.checkCreateSubFolder = new System.Windows.Forms.CheckBox();
            this.checkEncrypt = new System.Windows.Forms.CheckBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textRootPath = new System.Windows.Forms.TextBox();
            this.labelPath = new System.Windows.Forms.Label();
            this.checkCompress = new System.Windows.Forms.CheckBox();
            this.labelStoreLocallyLast2 = new System.Windows.Forms.Label();
            this.labelStoreLocallyLast = new System.Windows.Forms.Label();
            this.labelBackupsetOptions = new System.Windows.Forms.Label();
            this.labelAdditionalOptions = new System.Windows.Forms.Label();
            this.labelDestination = new System.Windows.Forms.Label();
            this.checkAutoDeleteBackups = new System.Windows.Forms.CheckBox();
            this.checkDeduplicate = new TalreRix.GuiTool.UserControls.General.CheckBoxInfo();
            this.labelTemplateTooltip = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            this.informerCreateNewBackupset = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            this.checkAllBackupsToSingleFile = new TalreRix.GuiTool.UserControls.General.CheckBoxInfo();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.textConfirm = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.upDownBackupsetCount)).BeginInit();
            this.SuspendLayout();
            // 
            // textPreview
            // 
            this.textPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPreview.Enabled = false;
            this.textPreview.Location = new System.Drawing.Point(119, 96);
            this.textPreview.Name = "textPreview";
            this.textPreview.Size = new System.Drawing.Size(342, 21);
            this.textPreview.TabIndex = 8;
            this.textPreview.TabStop = false;
            // 
            // upDownBackupsetCount
            // 
            this.upDownBackupsetCount.Location = new System.Drawing.Point(113, 236);
            this.upDownBackupsetCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.upDownBackupsetCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownBackupsetCount.Name = "upDownBackupsetCount";
            this.upDownBackupsetCount.Size = new System.Drawing.Size(39, 21);
            this.upDownBackupsetCount.TabIndex = 19;
            this.upDownBackupsetCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.upDownBackupsetCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // comboNewFileCreateType
            // 
            this.comboNewFileCreateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNewFileCreateType.FormattingEnabled = true;
            this.comboNewFileCreateType.ItemHeight = 13;
            this.comboNewFileCreateType.Location = new System.Drawing.Point(190, 188);
            this.comboNewFileCreateType.Name = "comboNewFileCreateType";
            this.comboNewFileCreateType.Size = new System.Drawing.Size(109, 21);
            this.comboNewFileCreateType.TabIndex = 13;
            // 
            // labelCreateNewStorageFile
            // 
            this.labelCreateNewStorageFile.AutoSize = true;
            this.labelCreateNewStorageFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCreateNewStorageFile.Location = new System.Drawing.Point(4, 191);
            this.labelCreateNewStorageFile.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelCreateNewStorageFile.Name = "labelCreateNewStorageFile";
            this.labelCreateNewStorageFile.Size = new System.Drawing.Size(180, 16);
            this.labelCreateNewStorageFile.TabIndex = 13;
            this.labelCreateNewStorageFile.Text = "Automatically create &new backupset";
            // 
            // textTemplate
            // 
            this.textTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTemplate.Location = new System.Drawing.Point(119, 69);
            this.textTemplate.Name = "textTemplate";
            this.textTemplate.Size = new System.Drawing.Size(342, 21);
            this.textTemplate.TabIndex = 6;
            // 
            // labelFileNameTemplate
            // 
            this.labelFileNameTemplate.AutoSize = true;
            this.labelFileNameTemplate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFileNameTemplate.Location = new System.Drawing.Point(3, 72);
            this.labelFileNameTemplate.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelFileNameTemplate.Name = "labelFileNameTemplate";
            this.labelFileNameTemplate.Size = new System.Drawing.Size(96, 16);
            this.labelFileNameTemplate.TabIndex = 5;
            this.labelFileNameTemplate.Text = "Filename &Template";
            // 
            // checkCreateSubFolder
            // 
            this.checkCreateSubFolder.AutoSize = true;
            this.checkCreateSubFolder.Location = new System.Drawing.Point(6, 46);
            this.checkCreateSubFolder.Name = "checkCreateSubFolder";
            this.checkCreateSubFolder.Size = new System.Drawing.Size(196, 17);
            this.checkCreateSubFolder.TabIndex = 4;
            this.checkCreateSubFolder.Text = "C&reate directory for each database";
            this.checkCreateSubFolder.UseVisualStyleBackColor = true;
            // 
            // checkEncrypt
            // 
            this.checkEncrypt.AutoSize = true;
            this.checkEncrypt.Location = new System.Drawing.Point(6, 313);
            this.checkEncrypt.Name = "checkEncrypt";
            this.checkEncrypt.Size = new System.Drawing.Size(63, 17);
            this.checkEncrypt.TabIndex = 23;
            this.checkEncrypt.Text = "&Encrypt";
            this.checkEncrypt.UseVisualStyleBackColor = true;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(467, 17);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "Bro&wse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // textRootPath
            // 
            this.textRootPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textRootPath.Location = new System.Drawing.Point(36, 19);
            this.textRootPath.Name = "textRootPath";
            this.textRootPath.Size = new System.Drawing.Size(425, 21);
            this.textRootPath.TabIndex = 2;
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(3, 22);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(29, 13);
            this.labelPath.TabIndex = 1;
            this.labelPath.Text = "&Path";
            // 
            // checkCompress
            // 
            this.checkCompress.AutoSize = true;
            this.checkCompress.Checked = true;
            this.checkCompress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCompress.Location = new System.Drawing.Point(6, 290);
            this.checkCompress.Name = "checkCompress";
            this.checkCompress.Size = new System.Drawing.Size(73, 17);
            this.checkCompress.TabIndex = 22;
            this.checkCompress.Text = "&Compress";
            this.checkCompress.UseVisualStyleBackColor = true;
            // 
            // labelStoreLocallyLast2
            // 
            this.labelStoreLocallyLast2.AutoSize = true;
            this.labelStoreLocallyLast2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStoreLocallyLast2.Location = new System.Drawing.Point(158, 238);
            this.labelStoreLocallyLast2.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelStoreLocallyLast2.Name = "labelStoreLocallyLast2";
            this.labelStoreLocallyLast2.Size = new System.Drawing.Size(61, 16);
            this.labelStoreLocallyLast2.TabIndex = 20;
            this.labelStoreLocallyLast2.Text = "backupsets";
            // 
            // labelStoreLocallyLast
            // 
            this.labelStoreLocallyLast.AutoSize = true;
            this.labelStoreLocallyLast.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStoreLocallyLast.Location = new System.Drawing.Point(22, 238);
            this.labelStoreLocallyLast.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelStoreLocallyLast.Name = "labelStoreLocallyLast";
            this.labelStoreLocallyLast.Size = new System.Drawing.Size(85, 16);
            this.labelStoreLocallyLast.TabIndex = 18;
            this.labelStoreLocallyLast.Text = "Store locally &last";
            // 
            // labelBackupsetOptions
            // 
            this.labelBackupsetOptions.AutoSize = true;
            this.labelBackupsetOptions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBackupsetOptions.Location = new System.Drawing.Point(3, 123);
            this.labelBackupsetOptions.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelBackupsetOptions.Name = "labelBackupsetOptions";
            this.labelBackupsetOptions.Size = new System.Drawing.Size(112, 16);
            this.labelBackupsetOptions.TabIndex = 11;
            this.labelBackupsetOptions.Text = "Backupset Options";
            // 
            // labelAdditionalOptions
            // 
            this.labelAdditionalOptions.AutoSize = true;
            this.labelAdditionalOptions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelAdditionalOptions.Location = new System.Drawing.Point(3, 270);
            this.labelAdditionalOptions.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelAdditionalOptions.Name = "labelAdditionalOptions";
            this.labelAdditionalOptions.Size = new System.Drawing.Size(110, 16);
            this.labelAdditionalOptions.TabIndex = 21;
            this.labelAdditionalOptions.Text = "Additional Options";
            // 
            // labelDestination
            // 
            this.labelDestination.AutoSize = true;
            this.labelDestination.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDestination.Location = new System.Drawing.Point(3, 0);
            this.labelDestination.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelDestination.Name = "labelDestination";
            this.labelDestination.Size = new System.Drawing.Size(72, 16);
            this.labelDestination.TabIndex = 0;
            this.labelDestination.Text = "Destination";
            // 
            // checkAutoDeleteBackups
            // 
            this.checkAutoDeleteBackups.AutoSize = true;
            this.checkAutoDeleteBackups.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkAutoDeleteBackups.Location = new System.Drawing.Point(6, 213);
            this.checkAutoDeleteBackups.Name = "checkAutoDeleteBackups";
            this.checkAutoDeleteBackups.Size = new System.Drawing.Size(197, 17);
            this.checkAutoDeleteBackups.TabIndex = 17;
            this.checkAutoDeleteBackups.Text = "Automatically &delete old backupsets";
            // 
            // checkDeduplicate
            // 
            this.checkDeduplicate.AutoSize = true;
            this.checkDeduplicate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkDeduplicate.Caption = "Deduplicate consecutive &full backups";
            this.checkDeduplicate.Checked = false;
            this.checkDeduplicate.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkDeduplicate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkDeduplicate.Location = new System.Drawing.Point(6, 167);
            this.checkDeduplicate.Name = "checkDeduplicate";
            this.checkDeduplicate.Size = new System.Drawing.Size(217, 17);
            this.checkDeduplicate.TabIndex = 12;
            this.checkDeduplicate.Tooltip = null;
            // 
            // labelTemplateTooltip
            // 
            this.labelTemplateTooltip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTemplateTooltip.AutoSize = true;
            this.labelTemplateTooltip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelTemplateTooltip.Caption = "";
            this.labelTemplateTooltip.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTemplateTooltip.Location = new System.Drawing.Point(467, 72);
            this.labelTemplateTooltip.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelTemplateTooltip.Name = "labelTemplateTooltip";
            this.labelTemplateTooltip.Size = new System.Drawing.Size(16, 16);
            this.labelTemplateTooltip.TabIndex = 7;
            this.labelTemplateTooltip.TabStop = false;
            this.labelTemplateTooltip.Tooltip = null;
            // 
            // informerCreateNewBackupset
            // 
            this.informerCreateNewBackupset.AutoSize = true;
            this.informerCreateNewBackupset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.informerCreateNewBackupset.Caption = "";
            this.informerCreateNewBackupset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.informerCreateNewBackupset.Location = new System.Drawing.Point(304, 191);
            this.informerCreateNewBackupset.MinimumSize = new System.Drawing.Size(0, 16);
            this.informerCreateNewBackupset.Name = "informerCreateNewBackupset";
            this.informerCreateNewBackupset.Size = new System.Drawing.Size(16, 16);
            this.informerCreateNewBackupset.TabIndex = 15;
            this.informerCreateNewBackupset.TabStop = false;
            this.informerCreateNewBackupset.Tooltip = null;
            // 
            // checkAllBackupsToSingleFile
            // 
            this.checkAllBackupsToSingleFile.AutoSize = true;
            this.checkAllBackupsToSingleFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.checkAllBackupsToSingleFile.Caption = "Store the entire &backup set in a single file";
            this.checkAllBackupsToSingleFile.Checked = false;
            this.checkAllBackupsToSingleFile.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkAllBackupsToSingleFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkAllBackupsToSingleFile.Location = new System.Drawing.Point(6, 144);
            this.checkAllBackupsToSingleFile.Name = "checkAllBackupsToSingleFile";
            this.checkAllBackupsToSingleFile.Size = new System.Drawing.Size(240, 17);
            this.checkAllBackupsToSingleFile.TabIndex = 16;
            this.checkAllBackupsToSingleFile.Tooltip = null;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(22, 363);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new System.Drawing.Size(102, 13);
            this.labelConfirm.TabIndex = 26;
            this.labelConfirm.Text = "C&onfirm passphrase";
            // 
            // textConfirm
            // 
            this.textConfirm.Enabled = false;
            this.textConfirm.Location = new System.Drawing.Point(130, 360);
            this.textConfirm.Name = "textConfirm";
            this.textConfirm.Size = new System.Drawing.Size(210, 21);
            this.textConfirm.TabIndex = 27;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(22, 339);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Size = new System.Drawing.Size(91, 13);
            this.labelPassphrase.TabIndex = 24;
            this.labelPassphrase.Text = "Enter &passphrase";
            // 
            // textPassphrase
            // 
            this.textPassphrase.Enabled = false;
            this.textPassphrase.Location = new System.Drawing.Point(130, 336);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(210, 21);
            this.textPassphrase.TabIndex = 25;
            // 
            // DestinationPageView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelConfirm);
            this.Controls.Add(this.textConfirm);
            this.Controls.Add(this.labelPassphrase);
            this.Controls.Add(this.textPassphrase);
            this.Controls.Add(this.checkDeduplicate);
            this.Controls.Add(this.checkAutoDeleteBackups);
            this.Controls.Add(this.labelDestination);
            this.Controls.Add(this.labelAdditionalOptions);
            this.Controls.Add(this.labelBackupsetOptions);
            this.Controls.Add(this.labelStoreLocallyLast);
            this.Controls.Add(this.labelCreateNewStorageFile);
            this.Controls.Add(this.upDownBackupsetCount);
            this.Controls.Add(this.labelStoreLocallyLast2);
            this.Controls.Add(this.labelTemplateTooltip);
            this.Controls.Add(this.comboNewFileCreateType);
            this.Controls.Add(this.checkCompress);
            this.Controls.Add(this.informerCreateNewBackupset);
            this.Controls.Add(this.checkAllBackupsToSingleFile);
            this.Controls.Add(this.textPreview);
            this.Controls.Add(this.textTemplate);
            this.Controls.Add(this.labelFileNameTemplate);
            this.Controls.Add(this.checkCreateSubFolder);
            this.Controls.Add(this.checkEncrypt);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textRootPath);
            this.Controls.Add(this.labelPath);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "DestinationPageView";
            this.Size = new System.Drawing.Size(547, 388);
            ((System.ComponentModel.ISupportInitialize)(this.upDownBackupsetCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBox textPreview;
        private NumericUpDown upDownBackupsetCount;
        private ComboBox comboNewFileCreateType;
        private Label labelCreateNewStorageFile;
        private TextBox textTemplate;
        private Label labelFileNameTemplate;
        private CheckBox checkCreateSubFolder;
        private CheckBox checkEncrypt;
        internal Button buttonBrowse;
        private TextBox textRootPath;
        private Label labelPath;
        private CheckBoxInfo checkAllBackupsToSingleFile;
        private CheckBox checkCompress;
        private Label labelStoreLocallyLast2;
        private LabelInfo labelTemplateTooltip;
        private LabelInfo informerCreateNewBackupset;
        private Label labelStoreLocallyLast;
        private Label labelBackupsetOptions;
        private Label labelAdditionalOptions;
        private Label labelDestination;
        private CheckBox checkAutoDeleteBackups;
        private CheckBoxInfo checkDeduplicate;
        private Label labelConfirm;
        private TextBox textConfirm;
        private Label labelPassphrase;
        private TextBox textPassphrase;

        /// <summary>
        /// Pairs a combo display text with its TypeCreateNewStorageFile value for data binding; the
        /// property names are the DisplayMember and ValueMember strings used in FillMeasures.
        /// </summary>
        private class RecreateTypeItem
        {
            public string Text { get; set; }
            public TypeCreateNewStorageFile Value { get; set; }

            public RecreateTypeItem(string text, TypeCreateNewStorageFile value)
            {
                this.Text = text;
                this.Value = value;
            }
        }
        #endregion

        /// <summary>
        /// True only while UpdateView runs; every handler in LinkHandlers returns early while it is
        /// set.
        /// </summary>
        private bool _NowUpdating;
    }
}
