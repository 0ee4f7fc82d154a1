/*
 * A WinForms control that collects SQL Server connection details (instance, authentication mode,
 * login, password and database) and returns them as ConnectionSettings. FillInstances supplies the
 * agent list and the instance names; the agent list is used to turn names into server items that
 * carry saved login data. When the instance text changes, ChangeSqlServer fills in the
 * authentication mode and remembered logins. Opening the database list, or pressing Refresh,
 * queries databases on a background thread and passes the result back to the parent form's thread
 * through ThreadGuiWorker. Edits are reported through ContentChanged, DatabaseNameChanged and
 * SelectedServerChanged.
 */
namespace TalreRix.GuiTool.UserControls
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Windows.Forms;

    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.UiHelpers.DbRetriver;
    using TalreRix.GuiTool.UserControls.General;
    using TalreRix.GuiTool.Utils;
    using TalreRix.SharedLocalBLL;
    using TalreRix.SharedLocalBLL.DAL;
    using TalreRix.SharedLocalBLL.Utils;
    using System.Drawing;

    public class SqlSourceDbControl : UserControl
    {
        public event EventHandler SelectedServerChanged;
        public event EventHandler ContentChanged;
        public event EventHandler DatabaseNameChanged;

        /// <summary>
        /// True when the database list no longer matches the current server. Opening the drop-down
        /// then queries the server again. It starts true and ChangeSqlServer sets it again; only a
        /// successful load clears it.
        /// </summary>
        private bool _NeedRefreshDbList;
        private AgentListStore _Agents;
        /// <summary>
        /// Set by FillInstances. It changes the Windows-auth caption, and when true,
        /// AddSqlServerName does not load logins from the registry.
        /// </summary>
        private bool ExecuteByAgent;

        private Panel panelContent;
        private ComboBox comboDbs;
        private Label labelDatabases;
        private ComboBox comboInstance;
        private TextBox textPassword;
        private Label labelPassword;
        private ComboBox comboLogin;
        private Label labelLogin;
        private RadioButton radioSql;
        private RadioButton radioWin;
        private Label labelInstance;
        private CheckBoxInfo checkSavePassword;
        private Button buttonRefresh;
        private IContainer components;

        /// <summary>
        /// Set by NotifyContentChanged on every edit and cleared inside the background thread
        /// started by comboInstances_TextChanged.
        /// </summary>
        private bool WasChangesDuringThreadWorking;

        private bool _ShowDatabaseName = true;

        public string InstanceName
        {
            get
            {
                return this.comboInstance.Text;
            }
            set
            {
                this.comboInstance.Text = value;
            }
        }

        public string DatabaseName
        {
            get
            {
                return this.comboDbs.Text;
            }
            set
            {
                this.comboDbs.Text = value;
            }
        }

        public bool WinAuth
        {
            get
            {
                return this.radioWin.Checked;
            }
            set
            {
                if (value)
                {
                    this.radioWin.Checked = true;
                }
                else
                {
                    this.radioSql.Checked = true;
                }
            }
        }

        /// <summary>
        /// Under Windows authentication this returns an empty string, whatever is typed in the box.
        /// Callers such as GetConnectionSettings and RefreshDbList therefore pass no SQL login in
        /// that mode.
        /// </summary>
        public string Login
        {
            get
            {
                if (!WinAuth)
                {
                    return this.comboLogin.Text;
                }
                return string.Empty;
            }
            set
            {
                this.comboLogin.Text = value;
            }
        }

        /// <summary>
        /// Like Login, this gives an empty string under Windows authentication, so a leftover
        /// password is not passed on.
        /// </summary>
        public string Password
        {
            get
            {
                if (!WinAuth)
                {
                    return this.textPassword.Text;
                }
                return string.Empty;
            }
            set
            {
                this.textPassword.Text = value;
            }
        }

        /// <summary>
        /// Reads the combo through ThreadGuiWorker.Invoke so that RefreshDbList's background thread
        /// can call it. It is null when the instance is a typed name or a plain string item, not an
        /// SqlServerItem.
        /// </summary>
        public SqlServerItem SelectedServer
        {
            get
            {
                SqlServerItem oServer = null;
                ThreadGuiWorker.Invoke(this.ParentForm, delegate()
                    {
                        oServer = this.comboInstance.SelectedItem as SqlServerItem;
                    });

                return oServer;
            }
        }

        public bool SavePassword
        {
            get
            {
                return checkSavePassword.Checked;
            }
        }

        [DefaultValue(true)]
        public bool ShowDatabaseName
        {
            get
            {
                return this._ShowDatabaseName;
            }
            set
            {
                // A chained assignment that shows or hides the database combo, its label and the
                // Refresh button together, and stores the same flag for ValidateFieldsMsg.
                this._ShowDatabaseName = this.comboDbs.Visible = this.buttonRefresh.Visible = this.labelDatabases.Visible = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelContent = new Panel();
            this.comboDbs = new ComboBox();
            this.labelDatabases = new Label();
            this.comboInstance = new ComboBox();
            this.textPassword = new TextBox();
            this.labelPassword = new Label();
            this.comboLogin = new ComboBox();
            this.labelLogin = new Label();
            this.radioSql = new RadioButton();
            this.radioWin = new RadioButton();
            this.labelInstance = new Label();
            this.buttonRefresh = new Button();
            this.checkSavePassword = new CheckBoxInfo();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelContent.Controls.Add(this.buttonRefresh);
            this.panelContent.Controls.Add(this.checkSavePassword);
            this.panelContent.Controls.Add(this.comboDbs);
            this.panelContent.Controls.Add(this.labelDatabases);
            this.panelContent.Controls.Add(this.comboInstance);
            this.panelContent.Controls.Add(this.textPassword);
            this.panelContent.Controls.Add(this.labelPassword);
            this.panelContent.Controls.Add(this.comboLogin);
            this.panelContent.Controls.Add(this.labelLogin);
            this.panelContent.Controls.Add(this.radioSql);
            this.panelContent.Controls.Add(this.radioWin);
            this.panelContent.Controls.Add(this.labelInstance);
            this.panelContent.Location = new Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new Size(368, 192);
            this.panelContent.TabIndex = 10;
            // 
            // comboDbs
            // 
            this.comboDbs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboDbs.FormattingEnabled = true;
            this.comboDbs.Location = new Point(95, 152);
            this.comboDbs.Name = "comboDbs";
            this.comboDbs.Size = new Size(174, 21);
            this.comboDbs.TabIndex = 39;
            // 
            // labelDatabases
            // 
            this.labelDatabases.AutoSize = true;
            this.labelDatabases.Location = new Point(3, 155);
            this.labelDatabases.Name = "labelDatabases";
            this.labelDatabases.Size = new Size(53, 13);
            this.labelDatabases.TabIndex = 38;
            this.labelDatabases.Text = "&Database";
            // 
            // comboInstance
            // 
            this.comboInstance.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboInstance.FormattingEnabled = true;
            this.comboInstance.Location = new Point(65, 2);
            this.comboInstance.Name = "comboInstance";
            this.comboInstance.Size = new Size(285, 21);
            this.comboInstance.TabIndex = 31;
            // 
            // textPassword
            // 
            this.textPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textPassword.Enabled = false;
            this.textPassword.Location = new Point(95, 102);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new Size(255, 21);
            this.textPassword.TabIndex = 37;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(33, 105);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(53, 13);
            this.labelPassword.TabIndex = 36;
            this.labelPassword.Text = "&Password";
            // 
            // comboLogin
            // 
            this.comboLogin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboLogin.Enabled = false;
            this.comboLogin.Location = new Point(95, 75);
            this.comboLogin.Name = "comboLogin";
            this.comboLogin.Size = new Size(255, 21);
            this.comboLogin.TabIndex = 35;
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new Point(33, 78);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new Size(32, 13);
            this.labelLogin.TabIndex = 34;
            this.labelLogin.Text = "&Login";
            // 
            // radioSql
            // 
            this.radioSql.AutoSize = true;
            this.radioSql.Location = new Point(6, 52);
            this.radioSql.Name = "radioSql";
            this.radioSql.Size = new Size(151, 17);
            this.radioSql.TabIndex = 33;
            this.radioSql.Text = "S&QL Server authentication";
            this.radioSql.UseVisualStyleBackColor = true;
            // 
            // radioWin
            // 
            this.radioWin.AutoSize = true;
            this.radioWin.Checked = true;
            this.radioWin.Location = new Point(6, 29);
            this.radioWin.Name = "radioWin";
            this.radioWin.Size = new Size(140, 17);
            this.radioWin.TabIndex = 32;
            this.radioWin.TabStop = true;
            this.radioWin.Text = "&Windows authentication";
            this.radioWin.UseVisualStyleBackColor = true;
            // 
            // labelInstance
            // 
            this.labelInstance.AutoSize = true;
            this.labelInstance.Location = new Point(3, 5);
            this.labelInstance.Name = "labelInstance";
            this.labelInstance.Size = new Size(61, 13);
            this.labelInstance.TabIndex = 30;
            this.labelInstance.Text = "&SQL Server";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRefresh.Location = new Point(275, 150);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new Size(75, 23);
            this.buttonRefresh.TabIndex = 41;
            this.buttonRefresh.Text = "&Refresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            // 
            // checkSavePassword
            // 
            this.checkSavePassword.AutoSize = true;
            this.checkSavePassword.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.checkSavePassword.Caption = "&Remember password";
            this.checkSavePassword.Checked = false;
            this.checkSavePassword.CheckState = CheckState.Unchecked;
            this.checkSavePassword.Enabled = false;
            this.checkSavePassword.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.checkSavePassword.Location = new Point(95, 129);
            this.checkSavePassword.Name = "checkSavePassword";
            this.checkSavePassword.Size = new Size(142, 17);
            this.checkSavePassword.TabIndex = 40;
            this.checkSavePassword.Tooltip = null;
            // 
            // SqlSourceDbControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panelContent);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.MinimumSize = new Size(330, 0);
            this.Name = "SqlSourceDbControl";
            this.Size = new Size(371, 195);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }

        public SqlSourceDbControl()
        {
            this._NeedRefreshDbList = true;
            this.InitializeComponent();

            this.checkSavePassword.Tooltip = "Remember the entered password on this computer.";

            // A saved setting decides whether the password box masks its text, overriding the
            // masking set in InitializeComponent.
            var bShowPasswords = RegistryWorker.Instance.InternalVariables.ShowPasswords;
            this.textPassword.UseSystemPasswordChar = !bShowPasswords;

            this.LinkHandlers();
        }

        private void LinkHandlers()
        {
            this.radioWin.CheckedChanged += this.radioConnectionMode_CheckedChanged;
            this.radioSql.CheckedChanged += this.radioConnectionMode_CheckedChanged;
            // comboInstance.TextChanged has two handlers: this one reloads the server details, and
            // the one added below raises ContentChanged.
            this.comboInstance.TextChanged += this.comboInstances_TextChanged;
            this.comboDbs.DropDown += this.comboDbs_DropDown;
            this.comboDbs.TextChanged += delegate(object sender, EventArgs e)
            {
                this.NotifyDbNameChanged();
            };
            this.comboInstance.TextChanged += delegate(object sender, EventArgs e)
            {
                this.NotifyContentChanged();
            };
            this.comboLogin.TextChanged += delegate(object sender, EventArgs e)
            {
                this.NotifyContentChanged();
            };
            this.comboLogin.SelectedIndexChanged += this.comboLogin_SelectedIndexChanged;
            this.textPassword.TextChanged += delegate(object sender, EventArgs e)
            {
                this.NotifyContentChanged();
            };
            // Any change to the login text clears the password. Code that sets both must therefore
            // set the login first and then the password.
            this.comboLogin.TextChanged += delegate(object sender, EventArgs e)
            {
                ClearPassword();
            };

            this.checkSavePassword.CheckedChanged += delegate(object sender, EventArgs e)
            {
                this.NotifyContentChanged();
            };

            this.buttonRefresh.Click += this.buttonRefresh_Click;
        }

        void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Unlike the drop-down, this always queries the server, whatever _NeedRefreshDbList
            // says.
            RefreshDbList(this.InstanceName, this.Login, this.Password);
        }

        private void ClearPassword()
        {
            this.textPassword.Text = string.Empty;
        }

        /// <summary>
        /// Picking a remembered LoginInfo restores its password only if that entry was saved with
        /// SavePassword. A free-typed login (not a LoginInfo) clears both the password and the
        /// checkbox.
        /// </summary>
        private void comboLogin_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoginInfo oLogin = comboLogin.SelectedItem as LoginInfo;
            if (oLogin == null)
            {
                textPassword.Text = string.Empty;
                checkSavePassword.Checked = false;
                return;
            }

            checkSavePassword.Checked = oLogin.SavePassword;

            if (checkSavePassword.Checked)
                this.textPassword.Text = oLogin.Password;
            else
                this.textPassword.Text = "";
        }

        /// <summary>
        /// Sends the database combo as the sender, then also raises the general ContentChanged
        /// event.
        /// </summary>
        private void NotifyDbNameChanged()
        {
            if (this.DatabaseNameChanged != null)
            {
                this.DatabaseNameChanged(this.comboDbs, EventArgs.Empty);
            }
            this.NotifyContentChanged();
        }

        private void NotifyContentChanged()
        {
            WasChangesDuringThreadWorking = true;

            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, and each switch fires it twice. The button being
        /// unchecked returns early, so controls are toggled and ContentChanged is raised once. This
        /// path raises the event directly and does not set WasChangesDuringThreadWorking.
        /// </summary>
        private void radioConnectionMode_CheckedChanged(object sender, EventArgs e)
        {
            var oRadio = (RadioButton)sender;
            if (!oRadio.Checked)
            {
                return;
            }

            // Login, password and the remember checkbox are usable only under SQL Server
            // authentication.
            bool bSql = oRadio == this.radioSql;
            this.comboLogin.Enabled = bSql;
            this.textPassword.Enabled = bSql;
            this.checkSavePassword.Enabled = bSql;

            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The login list is emptied first, so logins from the previous server never remain. With
        /// no agent list, or a name the agents do not know, the control falls back to
        /// ChangeSqlServer(null): Windows auth with empty credentials.
        /// </summary>
        private void comboInstances_TextChanged(object sender, EventArgs e)
        {
            this.comboLogin.Items.Clear();

            if (_Agents == null)
            {
                ChangeSqlServer(null);
                return;
            }

            string sSqlServer = this.comboInstance.Text;
            var oSqlServer = _Agents.FindSqlServer(sSqlServer);
            if (oSqlServer == null)
            {
                ChangeSqlServer(null);
                return;
            }

            // Server info is already present, so it is applied at once on the UI thread.
            if (oSqlServer.SqlServerInfo != null)
            {
                ChangeSqlServer(oSqlServer.SqlServerInfo);
                return;
            }

            // Otherwise the apply step runs from a background thread and is sent back to the
            // parent form's thread through ThreadGuiWorker.Invoke, because ChangeSqlServer updates
            // controls.
            var gotSqlServerInfo = ThreadWorker.CreateBackgroundThread(delegate
            {
                WasChangesDuringThreadWorking = false;

                if (WasChangesDuringThreadWorking)
                {
                    // no need to waste time on instance info load that is no
                    // actual any more
                    return;
                }

                ThreadGuiWorker.Invoke(
                    this.ParentForm,
                    () => ChangeSqlServer(oSqlServer.SqlServerInfo));
            });
            gotSqlServerInfo.Start();
        }

        /// <summary>
        /// Saved registry logins (ServerLoginsInfo) take priority over the login and password
        /// stored directly on the server info. In either case, any server change marks the database
        /// list for refresh and raises SelectedServerChanged.
        /// </summary>
        private void ChangeSqlServer(SqlServerInfo sqlServersInfo)
        {
            if (sqlServersInfo != null)
            {
                if (sqlServersInfo.ServerLoginsInfo != null)
                {
                    if (sqlServersInfo.ServerLoginsInfo.LastLogins != null)
                    {
                        // The combo was cleared by the caller. Every remembered login becomes an
                        // item, and the first item fills in the fields.
                        foreach (var login in sqlServersInfo.ServerLoginsInfo.LastLogins)
                        {
                            comboLogin.Items.Add(login);
                        }

                        if (sqlServersInfo.ServerLoginsInfo.LastLogins.Length > 0)
                        {
                            // The login is set before the password because the login TextChanged
                            // handler clears the password box. Reversing the two lines would leave
                            // the password empty.
                            comboLogin.Text = sqlServersInfo.ServerLoginsInfo.LastLogins[0].Login;
                            textPassword.Text = sqlServersInfo.ServerLoginsInfo.LastLogins[0].Password;
                        }
                    }

                    // OwnAuth picks the radio button. This fires
                    // radioConnectionMode_CheckedChanged, which enables or disables the login
                    // fields to match.
                    if (sqlServersInfo.ServerLoginsInfo.OwnAuth)
                    {
                        this.radioWin.Checked = true;
                    }
                    else
                    {
                        this.radioSql.Checked = true;
                    }
                }
                else
                {
                    if (sqlServersInfo.WinAuth)
                    {
                        this.radioWin.Checked = true;
                    }
                    else
                    {
                        this.radioSql.Checked = true;
                    }
                    // Same order as above: login first, then password, so the password survives
                    // the clearing handler.
                    comboLogin.Text = sqlServersInfo.Login;
                    textPassword.Text = sqlServersInfo.Password;
                }
            }
            else
            {
                this.radioWin.Checked = true;
                comboLogin.Text = "";
                textPassword.Text = "";
            }

            this._NeedRefreshDbList = true;
            if (this.SelectedServerChanged != null)
            {
                this.SelectedServerChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A query runs only when the server changed or no list has loaded yet. After one
        /// successful load, reopening the list reuses the cached items.
        /// </summary>
        private void comboDbs_DropDown(object sender, EventArgs e)
        {
            if (_NeedRefreshDbList)
            {
                RefreshDbList(this.InstanceName, this.Login, this.Password);
            }
        }

        /// <summary>
        /// Instance, login and password arrive as arguments read on the UI thread before the thread
        /// starts. Only SelectedServer is read from the worker, through its own Invoke.
        /// </summary>
        private void RefreshDbList(string instance, string login, string password)
        {
            var refreshDbListThread = ThreadWorker.CreateBackgroundThread(() =>
            {
                List<LiveDbProperties> databases;
                IDbRetriver oDbRetriver;
                var sqlServer = this.SelectedServer;
                // A typed or plain-string instance has no SqlServerItem, so the local retriever is
                // used; a known server item goes to the remote retriever.
                if (sqlServer == null)
                {
                    oDbRetriver = new LocalDbRetriver();
                }
                else
                {
                    oDbRetriver = new RemoteDbRetriver(sqlServer);
                }

                var error = oDbRetriver.GetDatabases(instance, login, password, out databases);
                // GetDatabases reports failure through its returned string. A null or empty string
                // means success, and the list in databases is then shown.
                if (string.IsNullOrEmpty(error))
                {
                    ThreadGuiWorker.Invoke(this.ParentForm, () => OnSuccess(databases));
                }
                else
                {
                    ThreadGuiWorker.Invoke(this.ParentForm, () => OnFail(error));
                }
            });

            refreshDbListThread.Start();
        }

        /// <summary>
        /// Replaces the whole database list and opens the drop-down so the user sees the result.
        /// The refresh flag is cleared only here, so after a failure the next drop-down tries
        /// again.
        /// </summary>
        private void OnSuccess(List<LiveDbProperties> databases)
        {
            this.comboDbs.Items.Clear();
            this.comboDbs.Items.AddRange(databases.ToArray());

            if (! this.comboDbs.DroppedDown)
            {
                this.comboDbs.DroppedDown = true;
            }

            this._NeedRefreshDbList = false;
        }

        /// <summary>
        /// Failures only show a message. _NeedRefreshDbList stays set and the old items remain.
        /// </summary>
        private void OnFail(string message)
        {
            MsgBox.ShowError(this.ParentForm, message);
        }

        /// <summary>
        /// Sets the agent list and mode before adding names, because AddSqlServerName uses both.
        /// fixList = true makes the instance combo a pick-only list; false allows typing a name.
        /// </summary>
        public void FillInstances(
            IList<string> sqlServersNames,
            AgentListStore agents,
            bool byAgent,
            bool fixList,
            string selectedSqlServerName)
        {
            this._Agents = agents;
            this.ExecuteByAgent = byAgent;

            if (this.ExecuteByAgent)
            {
                this.radioWin.Text = "&The same account as SQL Cloud Backup service uses to run";
            }
            else
            {
                this.radioWin.Text = "&Windows authentication";
            }

            // Clearing the selection before the items avoids keeping a stale selected item.
            this.comboInstance.SelectedIndex = -1;
            this.comboInstance.Items.Clear();
            if (sqlServersNames != null)
            {
                foreach (var sqlServer in sqlServersNames)
                {
                    AddSqlServerName(sqlServer);
                }
            }

            if (fixList)
            {
                comboInstance.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            else
            {
                comboInstance.DropDownStyle = ComboBoxStyle.DropDown;
            }

            {
                // Finds the first name that matches selectedSqlServerName, ignoring case. index
                // starts at 0, so with no match the first item is selected. Example: names
                // {"A","b"} and selection "B" give index 1.
                var index = 0;
                for (var i = 0; sqlServersNames != null && i < sqlServersNames.Count; i++)
                {
                    // get index
                    if (string.Compare(sqlServersNames[i], selectedSqlServerName, true) == 0)
                    {
                        index = i;
                        break;
                    }
                }

                // The range check guards against an index past the items actually added. In that
                // case, selection falls back to item 0 when the list is not empty.
                if (index < comboInstance.Items.Count && index >= 0)
                {
                    comboInstance.SelectedIndex = index;
                }
                else
                {
                    if (comboInstance.Items.Count > 0)
                        comboInstance.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Returns false for a name already present; the check ignores case and compares each
        /// item's ToString(). Known servers are added as agent items and unknown non-empty names as
        /// plain strings. An empty unknown name adds nothing but still returns true.
        /// </summary>
        private bool AddSqlServerName(string sqlServerName)
        {
            foreach (var item in this.comboInstance.Items)
            {
                if (string.Compare(item.ToString(), sqlServerName, true) == 0)
                {
                    return false;
                }
            }

            var oSqlServer = _Agents.FindSqlServer(sqlServerName);
            if (oSqlServer != null)
            {
                // Remembered logins are loaded from the registry only when the control is not
                // running in agent mode.
                if (!this.ExecuteByAgent && oSqlServer.SqlServerInfo != null)
                {
                    oSqlServer.SqlServerInfo.ServerLoginsInfo = ServerLoginInfo.GetFromRegistry(sqlServerName);
                }

                this.comboInstance.Items.Add(oSqlServer);
            }
            else
            {
                if (!string.IsNullOrEmpty(sqlServerName))
                {
                    this.comboInstance.Items.Add(sqlServerName);
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the first validation message in a dialog and returns false; returns true when
        /// ValidateFieldsMsg gives an empty string.
        /// </summary>
        public bool ValidateFields()
        {
            var sMsg = ValidateFieldsMsg();
            if (!string.IsNullOrEmpty(sMsg))
            {
                MsgBox.ShowInformation(this.ParentForm, sMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and only the first failure is returned: server, then
        /// database (only when shown), then login and password under SQL authentication. An empty
        /// string means everything passed.
        /// </summary>
        public string ValidateFieldsMsg()
        {
            if (string.IsNullOrEmpty(InstanceName))
            {
                return "Please specify a SQL Server.";
            }
            if (this.ShowDatabaseName && string.IsNullOrEmpty(this.DatabaseName))
            {
                return "Please specify a database.";
            }

            if (!WinAuth)
            {
                if (string.IsNullOrEmpty(Login))
                {
                    return "Login cannot be empty.";
                }
                if (string.IsNullOrEmpty(Password))
                {
                    return "Password cannot be empty.";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Login and password are copied only under SQL authentication. Under Windows
        /// authentication those two properties are not assigned here.
        /// </summary>
        public ConnectionSettings GetConnectionSettings()
        {
            var connectionData = new ConnectionSettings
            {
                Database = this.DatabaseName,
                Instance = this.InstanceName,
                OwnAuth = WinAuth,
            };

            if (!connectionData.OwnAuth)
            {
                connectionData.Login = this.Login;
                connectionData.Password = this.Password;
            }
            return connectionData;
        }
    }
}
