/*
 * Dialog that registers a new local SQL Server instance or edits an existing registration. Passing
 * a non-null SqlServerInfo puts it in edit mode: the name is locked, the fields are prefilled and
 * the wizard checkbox is hidden. In add mode, Shown fills the combo with the local instances
 * found. OK and Test Connection validate the fields, build a SqlServerInfo from the controls and
 * check the connection on a background thread. While that runs, the waiting splash disables the
 * inputs, and results are marshalled back through ThreadGuiWorker.Invoke. OK then saves through
 * the agent and closes with DialogResult.OK. FormClosed then copies the edited values into the
 * caller's object, and callers read InstanceName and NeedRunScheduleWizard.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Forms
{
    /// <summary>
    /// Represents "AddNewInstanceForm" form
    /// </summary>
    public class EditRegistrationForm : Form
    {
        /// <summary>
        /// Gets name of the had added/edited sql server
        /// </summary>
        public string InstanceName { get; private set; }

        /// <summary>
        /// The caller's object; non-null means edit mode, and on a successful close FormClosed
        /// writes the new display name, auth mode and credentials into it so the caller sees the
        /// changes directly.
        /// </summary>
        private readonly SqlServerInfo EditInstance;
        private readonly AgentWrapper _Agent;

        private Panel panelContainer;
        private Label labelInstance;
        private TextBox textPassword;
        private Label labelPassword;
        private TextBox textLogin;
        private Label labelLogin;
        private RadioButton radioSql;
        private RadioButton radioWin;
        private Button buttonOK;
        private Button buttonCancel;
        private System.ComponentModel.IContainer components;
        private ComboBox comboInstance;
        private CheckBox checkRunWizard;
        /// <summary>
        /// Built with components so it is disposed with the form; Activate and Deactivate bracket
        /// each background operation.
        /// </summary>
        private WaitingSplash _WaitingSplash;
        private TextBox textDisplayName;
        private Label labelDisplayName;
        private Button buttonTestConnection;
        private Label labelHeader;
        /// <summary>
        /// The last worker started by OK or Test Connection; FormClosed checks it so a
        /// still-running worker is aborted when the dialog is cancelled.
        /// </summary>
        private Thread threadWork;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Form" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            //
            // panelContainer
            //
            this.panelContainer = new Panel();
            this.checkRunWizard = new CheckBox();
            this.textDisplayName = new TextBox();
            this.labelDisplayName = new Label();
            this.comboInstance = new ComboBox();
            this.textPassword = new TextBox();
            this.labelPassword = new Label();
            this.textLogin = new TextBox();
            this.labelLogin = new Label();
            this.radioSql = new RadioButton();
            this.radioWin = new RadioButton();
            this.labelInstance = new Label();
            //
            // buttonOK
            //
            this.buttonOK = new Button();
            //
            // buttonCancel
            //
            this.buttonCancel = new Button();
            //
            // buttonTestConnection
            //
            this.buttonTestConnection = new Button();
            this.labelHeader = new Label();
            this._WaitingSplash = new WaitingSplash(this.components);
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            //
            // panelContainer
            //
            this.panelContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelContainer.Controls.Add(this.checkRunWizard);
            this.panelContainer.Controls.Add(this.textDisplayName);
            this.panelContainer.Controls.Add(this.labelDisplayName);
            this.panelContainer.Controls.Add(this.comboInstance);
            this.panelContainer.Controls.Add(this.textPassword);
            this.panelContainer.Controls.Add(this.labelPassword);
            this.panelContainer.Controls.Add(this.textLogin);
            this.panelContainer.Controls.Add(this.labelLogin);
            this.panelContainer.Controls.Add(this.radioSql);
            this.panelContainer.Controls.Add(this.radioWin);
            this.panelContainer.Controls.Add(this.labelInstance);
            this.panelContainer.Location = new Point(10, 24);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new Size(284, 201);
            this.panelContainer.TabIndex = 0;
            //
            // checkRunWizard
            //
            this.checkRunWizard.AutoSize = true;
            this.checkRunWizard.Location = new Point(1, 180);
            this.checkRunWizard.Name = "checkRunWizard";
            this.checkRunWizard.Size = new Size(127, 17);
            this.checkRunWizard.TabIndex = 10;
            this.checkRunWizard.Text = "Run Schedule Wizard";
            this.checkRunWizard.UseVisualStyleBackColor = true;
            //
            // textDisplayName
            //
            this.textDisplayName.Location = new Point(65, 37);
            this.textDisplayName.Name = "textDisplayName";
            this.textDisplayName.Size = new Size(214, 21);
            this.textDisplayName.TabIndex = 3;
            //
            // labelDisplayName
            //
            this.labelDisplayName.AutoSize = true;
            this.labelDisplayName.Location = new Point(0, 40);
            this.labelDisplayName.Name = "labelDisplayName";
            this.labelDisplayName.Size = new Size(55, 13);
            this.labelDisplayName.TabIndex = 2;
            this.labelDisplayName.Text = "&Display as";
            //
            // comboInstance
            //
            this.comboInstance.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboInstance.Enabled = true;
            this.comboInstance.FormattingEnabled = true;
            this.comboInstance.Location = new Point(65, 10);
            this.comboInstance.Name = "comboInstance";
            this.comboInstance.Size = new Size(214, 21);
            this.comboInstance.TabIndex = 1;
            //
            // textPassword
            //
            this.textPassword.Enabled = false;
            this.textPassword.Location = new Point(95, 147);
            this.textPassword.Name = "textPassword";
            this.textPassword.UseSystemPasswordChar = true;
            this.textPassword.Size = new Size(184, 21);
            this.textPassword.TabIndex = 9;
            //
            // labelPassword
            //
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(33, 150);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(53, 13);
            this.labelPassword.TabIndex = 8;
            this.labelPassword.Text = "&Password";
            //
            // textLogin
            //
            this.textLogin.Enabled = false;
            this.textLogin.Location = new Point(95, 120);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new Size(184, 21);
            this.textLogin.TabIndex = 7;
            //
            // labelLogin
            //
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new Point(33, 123);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new Size(32, 13);
            this.labelLogin.TabIndex = 6;
            this.labelLogin.Text = "&Login";
            //
            // radioSql
            //
            this.radioSql.AutoSize = true;
            this.radioSql.Location = new Point(1, 97);
            this.radioSql.Name = "radioSql";
            this.radioSql.Size = new Size(151, 17);
            this.radioSql.TabIndex = 5;
            this.radioSql.Text = "&SQL Server authentication";
            this.radioSql.UseVisualStyleBackColor = true;
            //
            // radioWin
            //
            this.radioWin.AutoSize = true;
            this.radioWin.Checked = true;
            this.radioWin.Location = new Point(1, 74);
            this.radioWin.Name = "radioWin";
            this.radioWin.Size = new Size(140, 17);
            this.radioWin.TabIndex = 4;
            this.radioWin.TabStop = true;
            this.radioWin.Text = "&Windows authentication";
            this.radioWin.UseVisualStyleBackColor = true;
            //
            // labelInstance
            //
            this.labelInstance.AutoSize = true;
            this.labelInstance.Location = new Point(0, 13);
            this.labelInstance.Name = "labelInstance";
            this.labelInstance.Size = new Size(49, 13);
            this.labelInstance.TabIndex = 0;
            this.labelInstance.Text = "&Instance";
            //
            // buttonOK
            //
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(135, 232);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            //
            // buttonCancel
            //
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(216, 232);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            // buttonTestConnection
            //
            this.buttonTestConnection.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonTestConnection.Location = new Point(10, 232);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new Size(100, 23);
            this.buttonTestConnection.TabIndex = 11;
            this.buttonTestConnection.Text = "Test Connection";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            //
            // labelHeader
            //
            this.labelHeader.AutoSize = true;
            this.labelHeader.Location = new Point(10, 10);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(187, 13);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Only local SQL Servers can be added.";
            //
            // AddNewInstanceForm
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(308, 268);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.buttonTestConnection);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelContainer);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewInstanceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Instance";
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// True only when the constructor received a non-null instance.
        /// </summary>
        private bool EditMode
        {
            get
            {
                return EditInstance != null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditRegistrationForm"/> class.
        /// </summary>
        /// <param name="instance">Information about added/edited sql server</param>
        /// <param name="agent">Instance of <see cref="AgentWrapper"/></param>
        public EditRegistrationForm(SqlServerInfo instance, AgentWrapper agent)
        {
            _Agent = agent;
            InitializeComponent();
            // Cancel is not in this list, so the user can still close the dialog while a check or
            // save is running.
            _WaitingSplash.SetDisabledControls(new Control[] { panelContainer, buttonTestConnection, buttonOK });
            LinkHandlers();
            EditInstance = instance;
            if (EditMode)
            {
                // Setting the combo text fires comboInstance_TextChanged, which overwrites the
                // display name, so the stored DisplayName must be assigned after this line.
                comboInstance.Text = instance.Name;
                comboInstance.Enabled = false;
                textDisplayName.Text = instance.DisplayName;
                if (instance.WinAuth)
                    radioWin.Checked = true;
                else
                {
                    // Checking radioSql fires radioAuth_CheckedChanged, which enables the login
                    // and password boxes before they are filled.
                    radioSql.Checked = true;
                    textLogin.Text = instance.Login;
                    textPassword.Text = instance.Password;
                }
                checkRunWizard.Checked = false;
                checkRunWizard.Visible = false;
                Text = "Edit SQL Server";
                // Reclaims the vertical space of the hidden wizard checkbox.
                this.Size = new Size(this.Width, this.Height - 20);
            }
            else
            {
                this.Text = "Add SQL Server";
            }
        }

        private void LinkHandlers()
        {
            this.Shown += AddNewInstanceForm_Shown;
            radioWin.CheckedChanged += radioAuth_CheckedChanged;
            radioSql.CheckedChanged += radioAuth_CheckedChanged;
            buttonOK.Click += buttonOK_Click;
            buttonTestConnection.Click += buttonTestConnection_Click;
            comboInstance.TextChanged += comboInstance_TextChanged;
            FormClosed += AddNewInstanceForm_FormClosed;
        }

        private void comboInstance_TextChanged(object sender, EventArgs e)
        {
            // Any change of the instance text replaces the display name, so a custom display name
            // must be typed after the instance is chosen.
            textDisplayName.Text = comboInstance.Text;
        }

        private void radioAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler; login and password are editable only for SQL
            // Server authentication.
            textLogin.Enabled = radioSql.Checked;
            textPassword.Enabled = radioSql.Checked;
        }

        private void AddNewInstanceForm_Shown(object sender, EventArgs e)
        {
            // Edit mode keeps its prefilled, disabled combo, so no enumeration is done.
            if (EditMode) return;
            // 1. enum all instances
            List<string> instances = SqlAdapter.GetLocalInstances();
            // With no instances found the combo stays empty and the user can still type a name.
            if (instances.Count > 0)
            {
                comboInstance.Items.AddRange(instances.ToArray());
                comboInstance.SelectedIndex = 0;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
                return;
            SqlServerInfo oInstance = GetInstanceInfo();
            // The worker runs four steps in order: connection check, sysadmin warning on the UI
            // thread, a service permission check, then the save.
            threadWork = ThreadWorker.CreateBackgroundThread(() =>
            {
                bool bUserIsSA;
                var oError = ValidateConnection(oInstance, out bUserIsSA);
                // On a connection failure ProccessQueryResult shows the error and deactivates the
                // splash; nothing is saved.
                if (oError != null)
                {
                    ThreadGuiWorker.Invoke(this, () => ProccessQueryResult(oError));
                    return;
                }
                // Set inside the UI-thread delegate below and read afterwards to decide whether
                // the worker goes on.
                bool bCanContinue = true;
                // отображаем сообщение об ошибке из основного потока
                ThreadGuiWorker.Invoke(this, () =>
                {
                    if (!bUserIsSA)
                    {
                        // Reached when the login cannot back up and restore; if the user declines
                        // to continue, the splash is closed and the worker ends without saving.
                        bCanContinue = SecurityHelper.InformWhenUserIsNotSysadmin(this, _Agent.IsLocalServer, oInstance);
                        if (!bCanContinue)
                            _WaitingSplash.Deactivate();
                    }
                });
                if (!bCanContinue)
                    return;
                if (bUserIsSA)
                {
                    string sMsgToSaW = string.Empty;
                    var oSettings = oInstance.GetConnectionSettings(true);
                    // The service permission check is made only when the connection settings
                    // report OwnAuth.
                    if (oSettings.OwnAuth)
                    {
                        ServiceQueryResult<bool> oResult = _Agent.QueryExecutor.IsServiceHasSaPermission(oSettings.Instance);
                        if (!string.IsNullOrEmpty(oResult.Error))
                            sMsgToSaW = oResult.Error;
                        else if (!oResult.Value)
                        {
                            var sMsg = "The specified account does not have permissions to restore databases.";
                            SecurityHelper.SuggestToGrantSaPermission(new MsgBoxInformer(this), _Agent, oSettings, sMsg);
                        }
                    }
                }
                // Set before the save (an update, or an add in add mode), so it holds the new
                // name even if the save fails.
                // Callers should check DialogResult.
                InstanceName = oInstance.Name;
                // Update uses the Id carried over from EditInstance; add mode sends Id 0.
                ServiceQueryResult oResult1 = EditMode ? _Agent.QueryExecutor.UpdateSqlServerInfo(oInstance)
                                                 : _Agent.QueryExecutor.AddSqlServerInfo(oInstance);
                ThreadGuiWorker.Invoke(this, () =>
                {
                    _WaitingSplash.Deactivate();
                    // On success the dialog closes with OK; on error it stays open with the fields
                    // intact so the user can retry.
                    if (string.IsNullOrEmpty(oResult1.Error))
                    {
                        // In edit mode, DialogResult OK makes the FormClosed handler copy the
                        // fields into EditInstance.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                        MsgBox.ShowError(this, oResult1.Error);
                });
            });
            // The splash is activated before the thread starts, so a quick Deactivate from the
            // worker cannot run before Activate.
            _WaitingSplash.Activate(this, "Please wait. Working.");
            threadWork.Start();
        }

        /// <summary>
        /// Runs the same connection check as OK without saving, and reports whether the login has
        /// backup and restore rights.
        /// </summary>
        private void buttonTestConnection_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
                return;
            SqlServerInfo oInstance = GetInstanceInfo();
            threadWork = ThreadWorker.CreateBackgroundThread(() =>
                                                                 {
                                                                     bool bUserSa = false;
                                                                     var oError = ValidateConnection(oInstance, out bUserSa);

                                                                     ThreadGuiWorker.Invoke(this, () =>
                                                                     {
                                                                         _WaitingSplash.Deactivate();

                                                                         if (oError == null)
                                                                         {
                                                                             if (bUserSa)
                                                                                 MsgBox.ShowInformation(this, "Connection established.");
                                                                             else
                                                                                 MsgBox.ShowInformation(this, "Connection established, but you don’t have sysadmin permissions.");
                                                                         }
                                                                         else
                                                                             MsgBox.ShowException(this, string.Empty, oError);
                                                                     });
                                                                 });
            _WaitingSplash.Activate(this, "Please wait. Working.");
            threadWork.Start();
        }

        private void AddNewInstanceForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Only a cancelled dialog with a live worker is aborted; any exception raised
                // here, Abort included, is ignored by the catch below.
                if (DialogResult == DialogResult.Cancel && threadWork != null && threadWork.IsAlive)
                    threadWork.Abort();
                if (DialogResult == DialogResult.OK)
                {
                    // обновляем в памяти информацию о сервере
                    if (EditMode)
                    {
                        // An empty display name falls back to the instance name.
                        EditInstance.DisplayName = string.IsNullOrEmpty(textDisplayName.Text)
                                                       ? EditInstance.Name
                                                       : textDisplayName.Text;
                        EditInstance.WinAuth = radioWin.Checked;
                        EditInstance.Login = textLogin.Text;
                        EditInstance.Password = textPassword.Text;
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// формируем информацию о сервере
        /// </summary>
        private SqlServerInfo GetInstanceInfo()
        {
            // Credentials are blanked under Windows authentication; Id and ServerLoginsInfo come
            // from EditInstance in edit mode, and are 0 and null when adding.
            string instanceName = InstanceNameWorker.GetProccessedLongInstanceName(comboInstance.Text);
            SqlServerInfo oInstance = new SqlServerInfo
            {
                Id = EditMode ? EditInstance.Id : 0,
                Name = instanceName,
                WinAuth = radioWin.Checked,
                Login = radioWin.Checked ? string.Empty : textLogin.Text,
                Password = radioWin.Checked ? string.Empty : textPassword.Text,
                DisplayName = textDisplayName.Text,
                ServerLoginsInfo = EditMode ? EditInstance.ServerLoginsInfo : null,
            };
            return oInstance;
        }

        /// <summary>
        /// Проверяем корректность заполнения полей
        /// </summary>
        private bool ValidateFields()
        {
            // The checks run in order: an empty instance or empty SQL login records a message, but
            // the local-server check returns first with its own message, so that message wins.
            string sErrorMsg = string.Empty;
            if (string.IsNullOrEmpty(comboInstance.Text))
                sErrorMsg = "Please specify the SQL Server instance.";
            else
            {
                if (radioSql.Checked && string.IsNullOrEmpty(textLogin.Text))
                    sErrorMsg = "Login cannot be empty.";
            }
            int i = comboInstance.Text.IndexOf('\\');
            // For "OTHERPC\SQLEXPRESS" the server part "OTHERPC" is checked; names without a
            // backslash, or starting with one (index 0), skip the check.
            if (i > 0)
            {
                var sServerName = comboInstance.Text.Substring(0, i);
                if (!InstanceNameWorker.IsLocalHost(sServerName))
                {
                    string sMsg = string.Format("You can add only local instances with {0}.",
                                                AppInfo.FullName);
                    MsgBox.ShowInformation(this, sMsg);
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(sErrorMsg))
            {
                MsgBox.ShowInformation(this, sErrorMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// пробуем подключиться к серверу
        /// </summary>
        private SqlException ValidateConnection(SqlServerInfo instance, out bool userIsSA)
        {
            // The out value is set on both paths: CanBackupAndRestore on success, false on
            // failure. Only SqlException is returned, and any other exception propagates to the
            // worker thread.
            using (var sqlRep = new SqlAdapter(instance))
            {
                try
                {
                    sqlRep.Open();
                    userIsSA = sqlRep.CanBackupAndRestore();
                    return null;
                }
                catch (SqlException ex)
                {
                    userIsSA = false;
                    return ex;
                }
            }
        }

        private void ProccessQueryResult(SqlException error)
        {
            _WaitingSplash.Deactivate();
            // GetFriendlyMessage decides between a full exception report and a short error
            // message.
            ExceptionResult oResult = ExceptionProcessing.GetFriendlyMessage(error);
            if (oResult.NeedSendReport)
                MsgBox.ShowException(this, string.Empty, error);
            else
                MsgBox.ShowError(this, oResult.Message);
        }

        /// <summary>
        /// Gets value indicated Schedule wizzard should be run
        /// </summary>
        public bool NeedRunScheduleWizard
        {
            // Read by the caller after closing; always false in edit mode, because the constructor
            // unchecks and hides the box.
            get { return checkRunWizard.Checked; }
        }
    }
}
