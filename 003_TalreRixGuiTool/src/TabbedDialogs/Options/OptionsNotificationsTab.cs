/*
 * Builds the Notifications tab of the options dialog, where the user sets summary-report and error
 * e-mail notifications. The first UpdateView call stores the tab data, agent and server name, then
 * wires all event handlers. Every UpdateView call pushes the stored NotificationsTabData into the
 * controls through ApplyData. While the user edits, the handlers write each change straight back
 * into that same data object. GetSettings reads the controls to build a TransNotificationSettings.
 * UpdateView must run before GetSettings or any button click, because _Data and _Agent stay null
 * until then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.AgentBLL.SharedTypes;
using TalreRix.CommonUtils;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    // Notifications Tab
    internal class OptionsNotificationsTab : UserControl, IOptionsTabView
    {
        /// <summary>
        /// Set once, on the first UpdateView call. Used only in the time-zone warning text.
        /// </summary>
        private string _ServerName;
        /// <summary>
        /// Shared state between the handlers and ApplyData. Handlers update it in place and
        /// ApplyData reads it, so this is the same object the caller passed in, not a copy.
        /// </summary>
        private NotificationsTabData _Data;
        private AgentWrapper _Agent;

        private Panel panelContent;
        private ComboBox comboDaysFrequency;
        private Label labelFullEvery;
        private DateTimePicker textStartTime;
        private InfoIcon infoSendTestOnSuccess;
        private Button buttonSendTestOnSuccess;
        private InfoIcon infoSendTestOnError;
        private Button buttonSendTestOnError;
        private TextBox textEmailOnError;
        private Label labelEmailOnError;
        private CheckBoxInfo checkOnError;
        private Label labelNotifyOnSuccess;
        private TextBox textEmailOnSuccess;
        private Label labelEmailOnSuccess;
        private CheckBoxInfo checkOnSuccess;
        private Button buttonConfigureSmtp;
        private Panel panelInformer;
        private SimpleInformer informer;
        private CheckBoxInfo checkOnSuccessDefault;
        private Label labelConfigureEmailSettings;
        private CheckBoxInfo checkOnErrorDefault;
        private ComboBox comboSeverity;
        private Label labelSeverity;
        private IContainer components;

        /// <summary>
        /// The Tooltip assignments must come after InitializeComponent, which sets every
        /// CheckBoxInfo Tooltip to null. The day list is filled here, once, so ApplyData and
        /// GetSettings can select and cast its items.
        /// </summary>
        public OptionsNotificationsTab()
        {
            InitializeComponent();

            checkOnSuccess.Tooltip = "If this option is enabled, the program sends weekly\r\nBackup Summary reports on selected day of week.";
            infoSendTestOnSuccess.SetTooltip("Send test message to the specified e-mail address.");
            checkOnError.Tooltip = "If this option is enabled, the program sends notification if an error occurs.";
            infoSendTestOnError.SetTooltip("Send test message to the specified e-mail address.");

            FillDaysFrequency();
        }

        /// <summary>
        /// Disposes the component container only on an explicit dispose, not from the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out a content panel that fills the tab and an informer panel docked at the bottom.
        /// The informer panel stays hidden until ApplyData finds a time-zone mismatch. Most
        /// dependent controls start disabled, and the check-box handlers enable them. Severity
        /// index 0 means errors only and index 1 means errors and warnings.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OptionsNotificationsTab));
            panelContent = new Panel();
            labelSeverity = new Label();
            comboSeverity = new ComboBox();
            labelConfigureEmailSettings = new Label();
            checkOnErrorDefault = new CheckBoxInfo();
            checkOnSuccessDefault = new CheckBoxInfo();
            comboDaysFrequency = new ComboBox();
            labelFullEvery = new Label();
            textStartTime = new DateTimePicker();
            infoSendTestOnSuccess = new InfoIcon();
            buttonSendTestOnSuccess = new Button();
            infoSendTestOnError = new InfoIcon();
            buttonSendTestOnError = new Button();
            textEmailOnError = new TextBox();
            labelEmailOnError = new Label();
            checkOnError = new CheckBoxInfo();
            labelNotifyOnSuccess = new Label();
            textEmailOnSuccess = new TextBox();
            labelEmailOnSuccess = new Label();
            checkOnSuccess = new CheckBoxInfo();
            buttonConfigureSmtp = new Button();
            panelInformer = new Panel();
            informer = new SimpleInformer();
            panelContent.SuspendLayout();
            panelInformer.SuspendLayout();
            SuspendLayout();
            // 
            // panelContent
            // 
            panelContent.Controls.Add(labelSeverity);
            panelContent.Controls.Add(comboSeverity);
            panelContent.Controls.Add(labelConfigureEmailSettings);
            panelContent.Controls.Add(checkOnErrorDefault);
            panelContent.Controls.Add(checkOnSuccessDefault);
            panelContent.Controls.Add(comboDaysFrequency);
            panelContent.Controls.Add(labelFullEvery);
            panelContent.Controls.Add(textStartTime);
            panelContent.Controls.Add(infoSendTestOnSuccess);
            panelContent.Controls.Add(buttonSendTestOnSuccess);
            panelContent.Controls.Add(infoSendTestOnError);
            panelContent.Controls.Add(buttonSendTestOnError);
            panelContent.Controls.Add(textEmailOnError);
            panelContent.Controls.Add(labelEmailOnError);
            panelContent.Controls.Add(checkOnError);
            panelContent.Controls.Add(labelNotifyOnSuccess);
            panelContent.Controls.Add(textEmailOnSuccess);
            panelContent.Controls.Add(labelEmailOnSuccess);
            panelContent.Controls.Add(checkOnSuccess);
            panelContent.Controls.Add(buttonConfigureSmtp);
            panelContent.Dock = DockStyle.Fill;
            panelContent.Location = new Point(0, 0);
            panelContent.Name = "panelContent";
            panelContent.Size = new Size(440, 338);
            panelContent.TabIndex = 21;
            // 
            // labelSeverity
            // 
            labelSeverity.AutoSize = true;
            labelSeverity.Location = new Point(27, 215);
            labelSeverity.Name = "labelSeverity";
            labelSeverity.Size = new Size(51, 13);
            labelSeverity.TabIndex = 14;
            labelSeverity.Text = "&Severity:";
            // 
            // comboSeverity
            // 
            comboSeverity.DropDownStyle = ComboBoxStyle.DropDownList;
            comboSeverity.FormattingEnabled = true;
            comboSeverity.Items.AddRange(new object[] { "Errors only", "Errors and warnings" });
            comboSeverity.Location = new Point(84, 212);
            comboSeverity.Name = "comboSeverity";
            comboSeverity.Size = new Size(125, 21);
            comboSeverity.TabIndex = 15;
            // 
            // labelConfigureEmailSettings
            // 
            labelConfigureEmailSettings.AutoSize = true;
            labelConfigureEmailSettings.Location = new Point(10, 13);
            labelConfigureEmailSettings.Name = "labelConfigureEmailSettings";
            labelConfigureEmailSettings.Size = new Size(76, 13);
            labelConfigureEmailSettings.TabIndex = 0;
            labelConfigureEmailSettings.Text = "<Configured>";
            // 
            // checkOnErrorDefault
            // 
            checkOnErrorDefault.AutoSize = true;
            checkOnErrorDefault.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            checkOnErrorDefault.Caption = "Send to default recipient";
            checkOnErrorDefault.Checked = false;
            checkOnErrorDefault.CheckState = CheckState.Unchecked;
            checkOnErrorDefault.Enabled = false;
            checkOnErrorDefault.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            checkOnErrorDefault.Location = new Point(30, 239);
            checkOnErrorDefault.Name = "checkOnErrorDefault";
            checkOnErrorDefault.Size = new Size(160, 17);
            checkOnErrorDefault.TabIndex = 16;
            checkOnErrorDefault.TabStop = false;
            checkOnErrorDefault.Tooltip = null;
            // 
            // checkOnSuccessDefault
            // 
            checkOnSuccessDefault.AutoSize = true;
            checkOnSuccessDefault.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            checkOnSuccessDefault.Caption = "Send to default recipient";
            checkOnSuccessDefault.Checked = false;
            checkOnSuccessDefault.CheckState = CheckState.Unchecked;
            checkOnSuccessDefault.Enabled = false;
            checkOnSuccessDefault.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            checkOnSuccessDefault.Location = new Point(30, 70);
            checkOnSuccessDefault.Name = "checkOnSuccessDefault";
            checkOnSuccessDefault.Size = new Size(160, 17);
            checkOnSuccessDefault.TabIndex = 4;
            checkOnSuccessDefault.Tooltip = null;
            // 
            // comboDaysFrequency
            // 
            comboDaysFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
            comboDaysFrequency.Enabled = false;
            comboDaysFrequency.FormattingEnabled = true;
            comboDaysFrequency.Location = new Point(183, 149);
            comboDaysFrequency.Name = "comboDaysFrequency";
            comboDaysFrequency.Size = new Size(125, 21);
            comboDaysFrequency.TabIndex = 12;
            // 
            // labelFullEvery
            // 
            labelFullEvery.AutoSize = true;
            labelFullEvery.Enabled = false;
            labelFullEvery.Location = new Point(141, 152);
            labelFullEvery.Name = "labelFullEvery";
            labelFullEvery.Size = new Size(38, 13);
            labelFullEvery.TabIndex = 11;
            labelFullEvery.Text = "every ";
            // 
            // textStartTime
            // 
            textStartTime.CustomFormat = "HH:mm";
            textStartTime.Enabled = false;
            textStartTime.Format = DateTimePickerFormat.Custom;
            textStartTime.Location = new Point(80, 149);
            textStartTime.Name = "textStartTime";
            textStartTime.ShowUpDown = true;
            textStartTime.Size = new Size(55, 21);
            textStartTime.TabIndex = 10;
            // 
            // infoSendTestOnSuccess
            // 
            infoSendTestOnSuccess.BackColor = Color.Transparent;
            infoSendTestOnSuccess.Location = new Point(161, 124);
            infoSendTestOnSuccess.Name = "infoSendTestOnSuccess";
            infoSendTestOnSuccess.Size = new Size(19, 19);
            infoSendTestOnSuccess.TabIndex = 8;
            infoSendTestOnSuccess.TabStop = false;
            // 
            // buttonSendTestOnSuccess
            // 
            buttonSendTestOnSuccess.Enabled = false;
            buttonSendTestOnSuccess.Location = new Point(30, 120);
            buttonSendTestOnSuccess.Name = "buttonSendTestOnSuccess";
            buttonSendTestOnSuccess.Size = new Size(125, 23);
            buttonSendTestOnSuccess.TabIndex = 7;
            buttonSendTestOnSuccess.Text = "Send test message";
            buttonSendTestOnSuccess.UseVisualStyleBackColor = true;
            // 
            // infoSendTestOnError
            // 
            infoSendTestOnError.BackColor = Color.Transparent;
            infoSendTestOnError.Location = new Point(161, 293);
            infoSendTestOnError.Name = "infoSendTestOnError";
            infoSendTestOnError.Size = new Size(19, 19);
            infoSendTestOnError.TabIndex = 18;
            infoSendTestOnError.TabStop = false;
            // 
            // buttonSendTestOnError
            // 
            buttonSendTestOnError.Enabled = false;
            buttonSendTestOnError.Location = new Point(30, 289);
            buttonSendTestOnError.Name = "buttonSendTestOnError";
            buttonSendTestOnError.Size = new Size(125, 23);
            buttonSendTestOnError.TabIndex = 19;
            buttonSendTestOnError.Text = "Send test message";
            buttonSendTestOnError.UseVisualStyleBackColor = true;
            // 
            // textEmailOnError
            // 
            textEmailOnError.Enabled = false;
            textEmailOnError.Location = new Point(130, 262);
            textEmailOnError.Name = "textEmailOnError";
            textEmailOnError.Size = new Size(300, 21);
            textEmailOnError.TabIndex = 18;
            // 
            // labelEmailOnError
            // 
            labelEmailOnError.AutoSize = true;
            labelEmailOnError.Enabled = false;
            labelEmailOnError.Location = new Point(27, 265);
            labelEmailOnError.Name = "labelEmailOnError";
            labelEmailOnError.Size = new Size(90, 13);
            labelEmailOnError.TabIndex = 17;
            labelEmailOnError.Text = "Additional e-mails";
            // 
            // checkOnError
            // 
            checkOnError.AutoSize = true;
            checkOnError.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            checkOnError.Caption = "On Error";
            checkOnError.Checked = false;
            checkOnError.CheckState = CheckState.Unchecked;
            checkOnError.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            checkOnError.Location = new Point(13, 192);
            checkOnError.Name = "checkOnError";
            checkOnError.Size = new Size(83, 17);
            checkOnError.TabIndex = 13;
            checkOnError.Tooltip = null;
            // 
            // labelNotifyOnSuccess
            // 
            labelNotifyOnSuccess.AutoSize = true;
            labelNotifyOnSuccess.Enabled = false;
            labelNotifyOnSuccess.Location = new Point(27, 153);
            labelNotifyOnSuccess.Name = "labelNotifyOnSuccess";
            labelNotifyOnSuccess.Size = new Size(49, 13);
            labelNotifyOnSuccess.TabIndex = 9;
            labelNotifyOnSuccess.Text = "Notify at";
            // 
            // textEmailOnSuccess
            // 
            textEmailOnSuccess.Enabled = false;
            textEmailOnSuccess.Location = new Point(130, 93);
            textEmailOnSuccess.Name = "textEmailOnSuccess";
            textEmailOnSuccess.Size = new Size(300, 21);
            textEmailOnSuccess.TabIndex = 6;
            // 
            // labelEmailOnSuccess
            // 
            labelEmailOnSuccess.AutoSize = true;
            labelEmailOnSuccess.Enabled = false;
            labelEmailOnSuccess.Location = new Point(27, 96);
            labelEmailOnSuccess.Name = "labelEmailOnSuccess";
            labelEmailOnSuccess.Size = new Size(90, 13);
            labelEmailOnSuccess.TabIndex = 5;
            labelEmailOnSuccess.Text = "Additional e-mails";
            // 
            // checkOnSuccess
            // 
            checkOnSuccess.AutoSize = true;
            checkOnSuccess.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            checkOnSuccess.Caption = "Summary reports";
            checkOnSuccess.Checked = false;
            checkOnSuccess.CheckState = CheckState.Unchecked;
            checkOnSuccess.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            checkOnSuccess.Location = new Point(13, 47);
            checkOnSuccess.Name = "checkOnSuccess";
            checkOnSuccess.Size = new Size(161, 17);
            checkOnSuccess.TabIndex = 3;
            checkOnSuccess.Tooltip = null;
            // 
            // buttonConfigureSmtp
            // 
            buttonConfigureSmtp.Location = new Point(119, 8);
            buttonConfigureSmtp.Name = "buttonConfigureSmtp";
            buttonConfigureSmtp.Size = new Size(75, 23);
            buttonConfigureSmtp.TabIndex = 1;
            buttonConfigureSmtp.Text = "Configure...";
            buttonConfigureSmtp.UseVisualStyleBackColor = true;
            // 
            // panelInformer
            // 
            panelInformer.Controls.Add(informer);
            panelInformer.Dock = DockStyle.Bottom;
            panelInformer.Location = new Point(0, 338);
            panelInformer.Name = "panelInformer";
            panelInformer.Padding = new Padding(10, 0, 10, 10);
            panelInformer.Size = new Size(440, 48);
            panelInformer.TabIndex = 22;
            panelInformer.Visible = false;
            // 
            // informer
            // 
            informer.BackColor = SystemColors.Info;
            informer.Dock = DockStyle.Fill;
            informer.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            informer.InfoText = "<Info text>";
            informer.Location = new Point(10, 0);
            informer.Name = "informer";
            informer.Picture = (Image)resources.GetObject("informer.Picture");
            informer.Size = new Size(420, 38);
            informer.TabIndex = 0;
            // 
            // OptionsNotificationsTab
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(panelContent);
            Controls.Add(panelInformer);
            Font = new Font("Tahoma", 8.25F);
            Name = "OptionsNotificationsTab";
            Size = new Size(440, 386);
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            panelInformer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Called exactly once, from the first UpdateView, so handlers are never subscribed twice.
        /// The lambdas read the fields at event time, so they see the current _Data and _Agent.
        /// </summary>
        private void LinkHandlers()
        {
            // configure smtp
            buttonConfigureSmtp.Click += (sender, e) =>
                {
                    // The editor starts from the current settings and is disposed by the using
                    // block. On any result other than OK, the handler returns early, so _Data and
                    // the view stay unchanged.
                    using (var editor = new EmailSettingsForm(_Agent, _Data.EmailSettings))
                    {
                        var result = editor.ShowDialog();

                        if (result != DialogResult.OK)
                            return;

                        _Data.EmailSettings = editor.GetSettings();
                    }

                    // Re-renders the whole tab after new SMTP settings are accepted. This updates
                    // the delivery-mode label, the default-recipient captions and whether the time
                    // picker is shown.
                    ApplyData(_Data);
                };

            // check: after successful backup, send to..
            EventHandler handlerSendOnSuccess = (sender, e) =>
                {
                    // The subscription check runs only when the box becomes checked, so unchecking
                    // is never blocked.
                    if (checkOnSuccess.Checked)
                    {
                        string reason = CanSendSummaryReports();

                        if (!string.IsNullOrEmpty(reason))
                        {
                            OfferUpgrade(reason);
                            // Setting Checked to false raises CheckedChanged again. That nested
                            // run disables the dependent controls and stores false, and then this
                            // outer run finishes with the same false value.
                            checkOnSuccess.Checked = false;
                        }
                    }

                    // A chained assignment, so every control in the summary-report group is
                    // enabled or disabled together with the check box.
                    labelEmailOnSuccess.Enabled =
                        checkOnSuccessDefault.Enabled =
                        textEmailOnSuccess.Enabled =
                        textStartTime.Enabled =
                        labelFullEvery.Enabled =
                        comboDaysFrequency.Enabled =
                        labelNotifyOnSuccess.Enabled =
                        buttonSendTestOnSuccess.Enabled =
                        infoSendTestOnSuccess.Enabled = checkOnSuccess.Checked;

                    if (_Data != null)
                        _Data.SendOnSuccess = checkOnSuccess.Checked;
                };
            checkOnSuccess.CheckedChanged += handlerSendOnSuccess;
            // Also runs when the check box's Enabled state changes. If the box is checked, this
            // repeats the subscription check.
            checkOnSuccess.EnabledChanged += handlerSendOnSuccess;

            // check: after successful backup, send to default recipient
            checkOnSuccessDefault.CheckedChanged += (sender, e) =>
                {
                    if (_Data != null)
                        _Data.OnSuccessUseDefaultEmails = checkOnSuccessDefault.Checked;
                };

            // check: when error occurs send to default recipient
            checkOnErrorDefault.CheckedChanged += (sender, e) =>
            {
                if (_Data != null)
                    _Data.OnErrorUseDefaultEmails = checkOnErrorDefault.Checked;
            };

            // react on error or on error and warnings
            comboSeverity.SelectedIndexChanged += (sender, e) =>
                {
                    // Only index 1, "Errors and warnings", sets ReactToWarnings. Index 0 or no
                    // selection (-1) gives false.
                    if (_Data != null)
                        _Data.ReactToWarnings = (comboSeverity.SelectedIndex == 1);
                };

            // check: when error occurs send to..
            EventHandler handlerSendOnError = (sender, e) =>
                {
                    // Chained assignment: the error-notification controls, including the severity
                    // combo, all follow the On Error check box.
                    checkOnErrorDefault.Enabled =
                        labelEmailOnError.Enabled =
                        textEmailOnError.Enabled =
                        buttonSendTestOnError.Enabled =
                        labelSeverity.Enabled =
                        comboSeverity.Enabled =
                        infoSendTestOnError.Enabled = checkOnError.Checked;

                    if (_Data != null)
                        _Data.SendOnError = checkOnError.Checked;
                };
            checkOnError.CheckedChanged += handlerSendOnError;
            checkOnError.EnabledChanged += handlerSendOnError;

            // text changes
            textEmailOnSuccess.TextChanged += (sender, e) =>
                {
                    // Stored trimmed, matching the trimmed value that GetSettings produces.
                    if (_Data != null)
                        _Data.OnSuccessSpecifiedEmailList = textEmailOnSuccess.Text.Trim();
                };
            textEmailOnError.TextChanged += (sender, e) =>
                {
                    if (_Data != null)
                        _Data.OnErrorSpecifiedEmailList = textEmailOnError.Text.Trim();
                };

            // check emails: after successful backup
            buttonSendTestOnSuccess.Click += (sender, e) =>
                {
                    var textBox = textEmailOnSuccess;
                    string errorMessage = "Please specify a valid email address for receiving summary reports.";

                    // Passes the default-recipient flag so a test can be sent with an empty text
                    // box when the default list is used.
                    SendTestMessage(textBox, checkOnSuccessDefault.Checked, errorMessage);
                };

            // check emails: when error occurs
            buttonSendTestOnError.Click += (sender, e) =>
                {
                    var textBox = textEmailOnError;
                    string errorMessage = "Please specify a valid email address for receiving error notifications.";

                    SendTestMessage(textBox, checkOnErrorDefault.Checked, errorMessage);
                };

            // time changes
            textStartTime.ValueChanged += (sender, e) =>
                {
                    // Keeps only the time of day. The picker's date part is discarded.
                    if (_Data != null)
                        _Data.TimeOnSuccess = textStartTime.Value.TimeOfDay;
                };

            // combo changes
            comboDaysFrequency.SelectedIndexChanged += (sender, e) =>
                {
                    // get selected day
                    DayOfWeek selectedDay;

                    // With no selection, the handler falls back to Monday, the same fallback used
                    // by ApplyData and GetSettings. The cast works because FillDaysFrequency adds
                    // DayOfWeek values. The stored byte always encodes exactly one day.
                    if (comboDaysFrequency.SelectedIndex < 0)
                        selectedDay = DayOfWeek.Monday;
                    else
                        selectedDay = (DayOfWeek)comboDaysFrequency.SelectedItem;

                    // store selected day
                    if (_Data != null)
                        _Data.DaysOfWeek = DayOfWeekUtils.DayOfWeekToByte(selectedDay);
                };
        }

        /// <summary>
        /// Shows a modal Yes/No box. Only "Upgrade Now" (Yes) opens the customer portal with the
        /// Upgrade action. Any other result does nothing.
        /// </summary>
        private void OfferUpgrade(string message)
        {
            var msgForm = new CommonMessageForm();
            var buttons = new[]
            {
                new ButtonDescription(DialogResult.Yes, "Upgrade Now"),
                new ButtonDescription(DialogResult.No, "Close")
            };
            var settings = new AdvancedMsgBoxSettings { Buttons = buttons, Icon = MessageBoxIcon.Asterisk };

            // show dialog
            var result = msgForm.Show(ParentForm, message, settings);

            if (result == DialogResult.Yes)
            {
                LinkOpener.LoginToCustomerPortal(ParentForm, _Agent, LoginToCustomerPortal_Action.Upgrade);
            }
            
        }

        /// <summary>
        /// Checks run in this order: SMTP settings must exist, then the typed list must be
        /// non-empty unless the default recipient is used, then any typed list must pass
        /// EmailValidator. Each failure shows a warning and returns before anything is sent.
        /// </summary>
        private void SendTestMessage(TextBox textBox, bool useDefaultEmail, string errorMessage)
        {
            if (_Data.EmailSettings == null)
            {
                MsgBox.ShowExclamation(ParentForm, "Please specify SMTP server settings.");
                return;
            }

            TransEmailSettings settings = _Data.EmailSettings;

            string emails = textBox.Text.Trim();

            if (string.IsNullOrEmpty(emails) && !useDefaultEmail)
            {
                MsgBox.ShowExclamation(ParentForm, errorMessage);
                textBox.Focus();
                return;
            }

            // Only the typed addresses are validated. The default list from the e-mail settings is
            // appended afterwards without a check.
            if (!string.IsNullOrEmpty(emails) && !EmailValidator.Validate(emails))
            {
                MsgBox.ShowExclamation(ParentForm, errorMessage);
                textBox.Focus();
                return;
            }

            if (useDefaultEmail)
            {
                if (!string.IsNullOrEmpty(emails))
                    emails = emails + ";" + _Data.EmailSettings.DefaultEmailList;
                else
                    emails = _Data.EmailSettings.DefaultEmailList;
            }

            var result = _Agent.QueryExecutor.SendTestMessage(settings, emails);

            // A non-empty Error from the agent counts as failure. The error is shown, focus
            // returns to the text box, and the success message is skipped.
            if (!string.IsNullOrEmpty(result.Error))
            {
                MsgBox.ShowError(ParentForm, result.Error);
                textBox.Focus();
                return;
            }
            
            MsgBox.ShowInformation(
                ParentForm,
                string.Format("Test message was successfully sent to {0}. Please check your inbox.", emails));
        }

        #endregion

        /// <summary>
        /// Items are added in the order DayOfWeekUtils returns them. ApplyData matches on the
        /// DayOfWeek value, not on position.
        /// </summary>
        private void FillDaysFrequency()
        {
            var days = DayOfWeekUtils.GetListDayOfWeek();

            foreach (var day in days)
            {
                comboDaysFrequency.Items.Add(day);
            }

        }

        /// <summary>
        /// Maps data to controls. Because handlers are already linked when it runs, each control
        /// assignment also raises its handler, which writes the same value back into _Data. If
        /// SendOnSuccess is true but the plan lacks summary reports, the upgrade prompt appears
        /// here and the box is cleared.
        /// </summary>
        private void ApplyData(NotificationsTabData data)
        {
            // update SMTP settings
            if (data.EmailSettings == null)
            {
                labelConfigureEmailSettings.Text = "Not configured";
            }
            else
            {
                // Only Server delivery mode gets the server wording. Every other mode, Smtp
                // included, shows the SMTP wording.
                if (data.EmailSettings.DeliveryMode == CloudStorageCommonDeliveryMode.Server)
                    labelConfigureEmailSettings.Text = "Send notifications via SQL Cloud Backup server";
                else
                    labelConfigureEmailSettings.Text = "Send notifications via SMTP";
            }

            // The label auto-sizes to its new text, so the Configure button is moved to sit 5
            // pixels to its right.
            buttonConfigureSmtp.Left = labelConfigureEmailSettings.Right + 5;      

            // default recipient

            string checkLabelText;

            // Both default-recipient check boxes share this caption. It names the default list
            // only when settings exist and the list is non-empty.
            if (data.EmailSettings != null && !String.IsNullOrEmpty(data.EmailSettings.DefaultEmailList))
                checkLabelText = String.Format("Send to default recipient ({0})", data.EmailSettings.DefaultEmailList);
            else
                checkLabelText = "Send to default recipient";


            // after successful operation

            checkOnSuccess.Checked = data.SendOnSuccess;
            textEmailOnSuccess.Text = data.OnSuccessSpecifiedEmailList;
            checkOnSuccessDefault.Caption = checkLabelText;
            checkOnSuccessDefault.Checked = data.OnSuccessUseDefaultEmails;

            // set time
            textStartTime.Value = DateTime.Today.Add(data.TimeOnSuccess);

            // set day of week
            DayOfWeek[] weekdays = DayOfWeekUtils.DaysOfWeekFromByte(data.DaysOfWeek);
            // Only the first day decoded from the byte is shown. An empty result falls back to
            // Monday.
            DayOfWeek day = (weekdays.Length > 0) ? weekdays[0] : DayOfWeek.Monday;

            // If no item matches, the loop leaves the current selection unchanged.
            for (int i = 0; i < comboDaysFrequency.Items.Count; i++)
            {
                var item = (DayOfWeek) comboDaysFrequency.Items[i];

                if (item == day)
                {
                    // Raises SelectedIndexChanged, which re-encodes _Data.DaysOfWeek as this
                    // single day.
                    comboDaysFrequency.SelectedIndex = i;
                    break;
                }
            }

            // True only when settings exist and the mode is Smtp. Otherwise the time picker and
            // "every" label are hidden and the day combo moves to the picker's position. This
            // matches GetSettings, which picks a random time when the mode is not Smtp.
            bool isSmtpMode = (data.EmailSettings != null &&
                               data.EmailSettings.DeliveryMode == CloudStorageCommonDeliveryMode.Smtp);

            labelNotifyOnSuccess.Text = isSmtpMode ? "Notify at" : "Notify on";
            textStartTime.Visible = isSmtpMode;
            labelFullEvery.Visible = isSmtpMode;
            comboDaysFrequency.Left = isSmtpMode ? (labelFullEvery.Right + 3) : textStartTime.Left;


            // when error occurred

            checkOnError.Checked = data.SendOnError;
            // Maps the boolean to the two fixed severity items, index 0 or 1.
            comboSeverity.SelectedIndex = data.ReactToWarnings ? 1 : 0;

            checkOnErrorDefault.Caption = checkLabelText;
            checkOnErrorDefault.Checked = data.OnErrorUseDefaultEmails;
            textEmailOnError.Text = data.OnErrorSpecifiedEmailList;


            // time zone notification

            long clientTimezoneOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Ticks;

            // Compares exact tick counts, so any difference, even in minutes, shows the warning.
            // Equal offsets hide the panel again on later calls.
            if (data.AgentTimezoneOffset == clientTimezoneOffset)
            {
                panelInformer.Visible = false;
            }
            else
            {
                informer.InfoText = string.Format(
                    "{0} time zone ({1}) differs from this computer time zone ({2}). Please specify time using server time zone (not local one).",
                    _ServerName,
                    GetFormatUtcOffset(data.AgentTimezoneOffset),
                    GetFormatUtcOffset(clientTimezoneOffset));

                panelInformer.Visible = true;
            }
        }

        /// <summary>
        /// Formats as a sign plus whole hours, truncating minutes. Example: +5:30 is 5.5 hours,
        /// shown as "UTC+5"; -3 hours is shown as "UTC-3"; zero is shown as "UTC+0".
        /// </summary>
        private string GetFormatUtcOffset(long localTicks)
        {
            return string.Format("UTC{0}{1}",
                localTicks >= 0 ? "+" : "-",
                (int)TimeSpan.FromTicks(Math.Abs(localTicks)).TotalHours);
        }

        /// <summary>
        /// Reads from the controls rather than _Data, except for EmailSettings, which must be set
        /// or a NullReferenceException is thrown. Status is always Running.
        /// </summary>
        public TransNotificationSettings GetSettings()
        {
            DayOfWeek dayOfWeek;

            if (comboDaysFrequency.SelectedIndex < 0)
                dayOfWeek = DayOfWeek.Monday;
            else
                dayOfWeek = (DayOfWeek)comboDaysFrequency.SelectedItem;

            if (_Data.EmailSettings == null)
                throw new NullReferenceException("EmailSettings");

            TimeSpan time;

            if (_Data.EmailSettings.DeliveryMode == CloudStorageCommonDeliveryMode.Smtp)
            {
                time = textStartTime.Value.TimeOfDay;
            }
            else
            {
                // Random.Next(60) returns 0 to 59, so the time is between 00:00 and 00:59. The
                // value is new on every call.
                var random = new Random();
                int minutes = random.Next(60);
                time = new TimeSpan(0, minutes, 0);
            }

            var scheduleTime = new ScheduleTime
            {
                Time = time,
                DaysOfWeek = DayOfWeekUtils.DayOfWeekToByte(dayOfWeek)
            };

            var settings = new TransNotificationSettings
                {
                    Status = ServiceCurrentState.Running,

                    EmailSettings = _Data.EmailSettings,
                    
                    // after success

                    SendSummaryReports = checkOnSuccess.Checked,
                    SummaryReportsUseDefaultEmails = checkOnSuccessDefault.Checked,
                    SummaryReportsSpecifiedEmailList = textEmailOnSuccess.Text.Trim(),
                    SummaryReportsScheduleXml = scheduleTime.ToXml(),

                    // when error occurs

                    ErrorReportsSpecifiedEmailList = textEmailOnError.Text.Trim(),
                    ErrorReportsUseDefaultEmails = checkOnErrorDefault.Checked,
                    SendErrorReports = checkOnError.Checked,
                    ErrorReportsIncludeWarnings = comboSeverity.SelectedIndex == 1
                };

            return settings;
        }

        /// <summary>
        /// An empty string means the feature is allowed. Any other value is the message passed to
        /// OfferUpgrade.
        /// </summary>
        public string CanSendSummaryReports()
        {
            if (!_Agent.Features.CanDo(QuotaCanDo.CanUseSummaryReports))
                return "Your subscription plan doesn’t include Summary Reports. Please upgrade your subscription to use this feature.";

            return string.Empty;
        }

        #region IOptionsTabView

        /// <summary>
        /// Only the first call reads the fields from data. Later calls ignore the argument and
        /// re-apply the stored _Data, which carries the handler edits. LinkHandlers runs before
        /// ApplyData, so the applied values pass through the handlers.
        /// </summary>
        public void UpdateView(OptionsFormData data)
        {
            bool firstTime = false;

            if (_Data == null)
            {
                _Data = data.NotificationsTab;
                _Agent = data.Model.Agent;
                _ServerName = data.Model.Server.SqlServerInfo.Name;

                firstTime = true;
            }

            if (firstTime)
                LinkHandlers();

            ApplyData(_Data);
        }

        #endregion

    }
}
