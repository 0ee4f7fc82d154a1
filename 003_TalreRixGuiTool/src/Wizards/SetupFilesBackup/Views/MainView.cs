/*
 * Binds a wizard screen to a shared SetupFilesBackupWizardData object: a folder tree, a storage
 * picker, a rescan interval, compression, a passphrase and a retention period. The constructor
 * attaches handlers that write each edit straight into the data object. UpdateView fills the
 * controls from that object, so its Server and TaskDetails must be set first. Setting control
 * values there can fire those same handlers, which write the values back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.SetupFilesBackup.Views
{
    /// <summary>
    /// A user control for setup file backup main wizard screen
    /// </summary>
    internal class MainView : UserControl
    {
        #region Variables

        /// <summary>
        /// Shared with the wizard and never reassigned; every handler writes through it.
        /// </summary>
        private readonly SetupFilesBackupWizardData _Data;
        #endregion

        #region Designer fields

        private IContainer components;

        public FileSystemTreeControl fsTree;
        private Panel panelSchedule;
        private ComboBox comboIntervalType;
        private TextBox textInterval;
        private Label label1;
        private CheckBox checkCompress;
        private CheckBox checkEncrypt;
        private Panel panelTop;
        private Label labelStorage;
        private Button buttonConfigure;
        private TextBox textStorage;
        private LabelInfo labelExpireMeasure;
        private NumericUpDown textExpire;
        private Label labelExpire;
        private Label labelConfirm;
        private TextBox textConfirm;
        private Label labelPassphrase;
        private TextBox textPassphrase;
        #endregion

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
            this.panelSchedule = new System.Windows.Forms.Panel();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.textConfirm = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.labelExpireMeasure = new TalreRix.GuiTool.UserControls.General.LabelInfo();
            this.textExpire = new System.Windows.Forms.NumericUpDown();
            this.labelExpire = new System.Windows.Forms.Label();
            this.checkCompress = new System.Windows.Forms.CheckBox();
            this.checkEncrypt = new System.Windows.Forms.CheckBox();
            this.comboIntervalType = new System.Windows.Forms.ComboBox();
            this.textInterval = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonConfigure = new System.Windows.Forms.Button();
            this.textStorage = new System.Windows.Forms.TextBox();
            this.labelStorage = new System.Windows.Forms.Label();
            this.fsTree = new TalreRix.GuiTool.UserControls.General.FileSystemTreeControl();
            this.panelSchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textExpire)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSchedule
            // 
            this.panelSchedule.Controls.Add(this.labelConfirm);
            this.panelSchedule.Controls.Add(this.textConfirm);
            this.panelSchedule.Controls.Add(this.labelPassphrase);
            this.panelSchedule.Controls.Add(this.textPassphrase);
            this.panelSchedule.Controls.Add(this.labelExpireMeasure);
            this.panelSchedule.Controls.Add(this.textExpire);
            this.panelSchedule.Controls.Add(this.labelExpire);
            this.panelSchedule.Controls.Add(this.checkCompress);
            this.panelSchedule.Controls.Add(this.checkEncrypt);
            this.panelSchedule.Controls.Add(this.comboIntervalType);
            this.panelSchedule.Controls.Add(this.textInterval);
            this.panelSchedule.Controls.Add(this.label1);
            this.panelSchedule.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSchedule.Location = new System.Drawing.Point(0, 219);
            this.panelSchedule.Name = "panelSchedule";
            this.panelSchedule.Size = new System.Drawing.Size(546, 171);
            this.panelSchedule.TabIndex = 3;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(21, 144);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new System.Drawing.Size(102, 13);
            this.labelConfirm.TabIndex = 11;
            this.labelConfirm.Text = "C&onfirm passphrase";
            // 
            // textConfirm
            // 
            this.textConfirm.Enabled = false;
            this.textConfirm.Location = new System.Drawing.Point(129, 141);
            this.textConfirm.Name = "textConfirm";
            this.textConfirm.Size = new System.Drawing.Size(210, 21);
            this.textConfirm.TabIndex = 12;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(21, 120);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Size = new System.Drawing.Size(91, 13);
            this.labelPassphrase.TabIndex = 9;
            this.labelPassphrase.Text = "Enter &passphrase";
            // 
            // textPassphrase
            // 
            this.textPassphrase.Enabled = false;
            this.textPassphrase.Location = new System.Drawing.Point(129, 117);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(210, 21);
            this.textPassphrase.TabIndex = 10;
            // 
            // labelExpireMeasure
            // 
            this.labelExpireMeasure.AutoSize = true;
            this.labelExpireMeasure.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelExpireMeasure.Caption = "days";
            this.labelExpireMeasure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelExpireMeasure.Location = new System.Drawing.Point(130, 50);
            this.labelExpireMeasure.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelExpireMeasure.Name = "labelExpireMeasure";
            this.labelExpireMeasure.Size = new System.Drawing.Size(46, 16);
            this.labelExpireMeasure.TabIndex = 6;
            this.labelExpireMeasure.TabStop = false;
            this.labelExpireMeasure.Tooltip = "Previous version of existing files or backups of deleted files will be automatical" +
                "ly deleted in the web storage after expiration date; a single version of an exis" +
                "ting file will be never deleted.";
            // 
            // textExpire
            // 
            this.textExpire.Location = new System.Drawing.Point(74, 48);
            this.textExpire.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.textExpire.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.textExpire.Name = "textExpire";
            this.textExpire.Size = new System.Drawing.Size(50, 21);
            this.textExpire.TabIndex = 5;
            this.textExpire.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textExpire.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelExpire
            // 
            this.labelExpire.AutoSize = true;
            this.labelExpire.Location = new System.Drawing.Point(2, 50);
            this.labelExpire.Name = "labelExpire";
            this.labelExpire.Size = new System.Drawing.Size(64, 13);
            this.labelExpire.TabIndex = 4;
            this.labelExpire.Text = "E&xpire after";
            // 
            // checkCompress
            // 
            this.checkCompress.AutoSize = true;
            this.checkCompress.Location = new System.Drawing.Point(5, 73);
            this.checkCompress.Name = "checkCompress";
            this.checkCompress.Size = new System.Drawing.Size(73, 17);
            this.checkCompress.TabIndex = 7;
            this.checkCompress.Text = "Compress";
            this.checkCompress.UseVisualStyleBackColor = true;
            // 
            // checkEncrypt
            // 
            this.checkEncrypt.AutoSize = true;
            this.checkEncrypt.Checked = true;
            this.checkEncrypt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkEncrypt.Enabled = false;
            this.checkEncrypt.Location = new System.Drawing.Point(5, 96);
            this.checkEncrypt.Name = "checkEncrypt";
            this.checkEncrypt.Size = new System.Drawing.Size(63, 17);
            this.checkEncrypt.TabIndex = 8;
            this.checkEncrypt.Text = "&Encrypt";
            this.checkEncrypt.UseVisualStyleBackColor = true;
            // 
            // comboIntervalType
            // 
            this.comboIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboIntervalType.FormattingEnabled = true;
            this.comboIntervalType.Location = new System.Drawing.Point(192, 14);
            this.comboIntervalType.Name = "comboIntervalType";
            this.comboIntervalType.Size = new System.Drawing.Size(91, 21);
            this.comboIntervalType.TabIndex = 3;
            // 
            // textInterval
            // 
            this.textInterval.Location = new System.Drawing.Point(143, 14);
            this.textInterval.Name = "textInterval";
            this.textInterval.Size = new System.Drawing.Size(43, 21);
            this.textInterval.TabIndex = 2;
            this.textInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Scan selected folders every";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonConfigure);
            this.panelTop.Controls.Add(this.textStorage);
            this.panelTop.Controls.Add(this.labelStorage);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(546, 30);
            this.panelTop.TabIndex = 1;
            // 
            // buttonConfigure
            // 
            this.buttonConfigure.Location = new System.Drawing.Point(251, -1);
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Size = new System.Drawing.Size(75, 23);
            this.buttonConfigure.TabIndex = 2;
            this.buttonConfigure.Text = "Configure";
            this.buttonConfigure.UseVisualStyleBackColor = true;
            // 
            // textStorage
            // 
            this.textStorage.Location = new System.Drawing.Point(90, 0);
            this.textStorage.Name = "textStorage";
            this.textStorage.ReadOnly = true;
            this.textStorage.Size = new System.Drawing.Size(150, 21);
            this.textStorage.TabIndex = 1;
            // 
            // labelStorage
            // 
            this.labelStorage.AutoSize = true;
            this.labelStorage.Location = new System.Drawing.Point(3, 3);
            this.labelStorage.Name = "labelStorage";
            this.labelStorage.Size = new System.Drawing.Size(81, 13);
            this.labelStorage.TabIndex = 0;
            this.labelStorage.Text = "Storage Region";
            // 
            // fsTree
            // 
            this.fsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fsTree.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.fsTree.Location = new System.Drawing.Point(0, 30);
            this.fsTree.Name = "fsTree";
            this.fsTree.Size = new System.Drawing.Size(546, 189);
            this.fsTree.TabIndex = 2;
            // 
            // MainView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fsTree);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelSchedule);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "MainView";
            this.Size = new System.Drawing.Size(546, 390);
            this.panelSchedule.ResumeLayout(false);
            this.panelSchedule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textExpire)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public MainView(SetupFilesBackupWizardData data)
        {
            _Data = data;
            InitializeComponent();

            comboIntervalType.Items.Add("hours");
            comboIntervalType.Items.Add("minutes");
            // Selected before the SelectedIndexChanged handler is attached, so this default does
            // not reach the data. The item order must follow PeriodType, because index + 1 is used
            // as the enum value.
            comboIntervalType.SelectedIndex = 1;

            textInterval.KeyPress += (s, e) =>
                {
                    // Only digits and backspace (char 8) are accepted from typing.
                    if (!Char.IsDigit(e.KeyChar) && e.KeyChar != 8) e.Handled = true;
                };
            // Stored as raw text; converting it to a number is left to the data object.
            textInterval.TextChanged += (s, e) => _Data.RescanPeriodString = (s as TextBox).Text;
            comboIntervalType.SelectedIndexChanged += (sender, e) =>
                {
                    // Maps the combo index to the enum, e.g. "minutes" at index 1 becomes
                    // PeriodType value 2.
                    _Data.TaskDetails.RescanPeriodType = (PeriodType)((sender as ComboBox).SelectedIndex + 1);
                };
            checkCompress.CheckedChanged += (sender, e) =>
                {
                    _Data.TaskDetails.Compress = checkCompress.Checked;
                };
            textPassphrase.TextChanged += (sender, e) =>
                    {
                        _Data.TaskDetails.Passphrase = textPassphrase.Text;
                        AdjustTextSize();
                    };
            textConfirm.TextChanged += (sender, e) =>
                    {
                        _Data.PassphraseConfirm = textConfirm.Text;
                    };
            // Masking follows the stored ShowPasswords setting, read once when the view is built.
            textPassphrase.UseSystemPasswordChar = textConfirm.UseSystemPasswordChar = !RegistryWorker.Instance.InternalVariables.ShowPasswords;
            textExpire.ValueChanged += (sender, e) =>
                {
                    _Data.TaskDetails.ExpireAfterDays = Convert.ToInt32(textExpire.Value);
                };
            buttonConfigure.Click += (s, e) => ConfigureStorage();
        }

        /// <summary>
        /// Active data to interface
        /// </summary>
        public void UpdateView()
        {
            var agent = _Data.Server.Agent;
            fsTree.Init(agent.QueryExecutor);

            // The tree is initialised even with no task details; returning here leaves the other
            // controls at their defaults.
            if (_Data.TaskDetails == null) return;

            textStorage.Text = _Data.Storage != null ? _Data.Storage.Name : String.Empty;

            this.fsTree.LoadPaths(_Data.TaskDetails.Template);

            textInterval.Text = _Data.TaskDetails.RescanPeriod.ToString();
            // GetHashCode on an enum gives its underlying value, so subtracting 1 reverses the
            // mapping used in the combo handler.
            comboIntervalType.SelectedIndex = _Data.TaskDetails.RescanPeriodType.GetHashCode() - 1;
            checkCompress.Checked = _Data.TaskDetails.Compress;
            checkEncrypt.Checked = true;
            textPassphrase.Text = textConfirm.Text = _Data.TaskDetails.Passphrase;
            // Passphrase fields stay locked for a task that was created earlier.
            textPassphrase.Enabled = textConfirm.Enabled = !_Data.TaskWasCreatedEarly;

            textExpire.Minimum = 1;
            // The maximum is never below 7, e.g. a retention quota of 3 gives 7 and 30 gives 30.
            // Bounds are set before Value so the assignment below stays in range.
            textExpire.Maximum = Math.Max(agent.Features.GetQuotaValue(QuotaLimit.Retention), 7);
            var val = _Data.TaskDetails != null ? _Data.TaskDetails.ExpireAfterDays : 7;
            // Out-of-range stored values fall back to 7, e.g. 0 becomes 7.
            textExpire.Value = val >= textExpire.Minimum && val <= textExpire.Maximum ? val : 7;
        }

        private void ConfigureStorage()
        {
            // A null result leaves the current storage and text unchanged.
            var data = _Data.Environment.ShowOptions(_Data.Server, AgentOptionTab.CloudStorage);
            if (data != null)
            {
                _Data.Storage = data.CloudStorageTab.CurrentStorage;
                textStorage.Text = data.CloudStorageTab.CurrentStorage != null ? data.CloudStorageTab.CurrentStorage.Name : String.Empty;
            }
        }

        /// <summary>
        /// Widens the storage box to fit its text with a 150-pixel floor, e.g. text 200 pixels wide
        /// gives 210, and moves the Configure button 10 pixels past its right edge.
        /// </summary>
        private void AdjustTextSize()
        {
            int len = 0;
            if (!String.IsNullOrEmpty(textStorage.Text))
            {
                len = TextRenderer.MeasureText(textStorage.Text, textStorage.Font).Width + 10;
            }
            else
            {
                len = 150;
            }
            textStorage.Width = Math.Max(len, 150);
            buttonConfigure.Left = textStorage.Left + textStorage.Width + 10;
        }

    }
}
