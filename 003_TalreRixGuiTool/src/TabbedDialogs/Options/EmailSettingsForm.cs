/*
 * Dialog for editing notification e-mail settings: a default recipient, and delivery through
 * either the cloud notification service or a user-configured SMTP server. The constructor fills
 * the controls from a TransEmailSettings object, parsing its SmtpSettings XML into
 * SmtpServerSettings. GetSettings does the reverse and serializes the SMTP fields back to XML.
 * Handlers attached in LinkHandlers enable or disable controls as the radio buttons and checkbox
 * change. On an OK close they validate the fields and check the agent's feature flags, and when
 * cloud delivery is not permitted OfferUpgrade explains why and may open the customer portal.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalreRix.ErrorReporter;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Notifications;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    public class EmailSettingsForm : Form
    {
        /// <summary>
        /// Used only to read feature flags in CanSendViaCloud and OfferUpgrade, and to open the
        /// customer portal.
        /// </summary>
        private readonly Engine.AgentWrapper _Agent;

        private System.ComponentModel.IContainer components = null;

        private TextBox textFromEmail;
        private TextBox textDisplayName;
        private Label labelFromEmail;
        private Label labelDisplayName;
        private Label labelServerName;
        private TextBox textServerName;
        private Label labelPort;
        private TextBox textPort;
        private CheckBox checkSsl;
        private CheckBox checkAuthRequired;
        private TextBox textPassword;
        private TextBox textLogin;
        private Label labelLogin;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelBevel;
        private RadioButton radioUseSmtp;
        private RadioButton radioUseCloudBackup;
        private TalreRix.GuiTool.UserControls.General.InfoIcon infoUseTALRERIX;
        private TalreRix.GuiTool.UserControls.General.InfoIcon infoUseSMTP;
        private Panel panelSmtp;
        private TextBox textDefaultEmail;
        private Label labelDefaultEmail;
        private Label labelPassword;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textFromEmail = new System.Windows.Forms.TextBox();
            this.textDisplayName = new System.Windows.Forms.TextBox();
            this.labelFromEmail = new System.Windows.Forms.Label();
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.labelServerName = new System.Windows.Forms.Label();
            this.textServerName = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textPort = new System.Windows.Forms.TextBox();
            this.checkSsl = new System.Windows.Forms.CheckBox();
            this.checkAuthRequired = new System.Windows.Forms.CheckBox();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textLogin = new System.Windows.Forms.TextBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelBevel = new System.Windows.Forms.Label();
            this.radioUseSmtp = new System.Windows.Forms.RadioButton();
            this.radioUseCloudBackup = new System.Windows.Forms.RadioButton();
            this.infoUseTALRERIX = new TalreRix.GuiTool.UserControls.General.InfoIcon();
            this.infoUseSMTP = new TalreRix.GuiTool.UserControls.General.InfoIcon();
            this.panelSmtp = new System.Windows.Forms.Panel();
            this.textDefaultEmail = new System.Windows.Forms.TextBox();
            this.labelDefaultEmail = new System.Windows.Forms.Label();
            this.panelSmtp.SuspendLayout();
            this.SuspendLayout();
            // 
            // textFromEmail
            // 
            this.textFromEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFromEmail.Location = new System.Drawing.Point(95, 9);
            this.textFromEmail.Name = "textFromEmail";
            this.textFromEmail.Size = new System.Drawing.Size(255, 21);
            this.textFromEmail.TabIndex = 1;
            // 
            // textDisplayName
            // 
            this.textDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textDisplayName.Location = new System.Drawing.Point(95, 36);
            this.textDisplayName.Name = "textDisplayName";
            this.textDisplayName.Size = new System.Drawing.Size(255, 21);
            this.textDisplayName.TabIndex = 3;
            // 
            // labelFromEmail
            // 
            this.labelFromEmail.AutoSize = true;
            this.labelFromEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFromEmail.Location = new System.Drawing.Point(3, 12);
            this.labelFromEmail.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelFromEmail.Name = "labelFromEmail";
            this.labelFromEmail.Size = new System.Drawing.Size(72, 16);
            this.labelFromEmail.TabIndex = 0;
            this.labelFromEmail.Text = "Sender e-mail";
            // 
            // labelDisplayName
            // 
            this.labelDisplayName.AutoSize = true;
            this.labelDisplayName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDisplayName.Location = new System.Drawing.Point(3, 39);
            this.labelDisplayName.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelDisplayName.Name = "labelDisplayName";
            this.labelDisplayName.Size = new System.Drawing.Size(70, 16);
            this.labelDisplayName.TabIndex = 2;
            this.labelDisplayName.Text = "Sender name";
            // 
            // labelServerName
            // 
            this.labelServerName.AutoSize = true;
            this.labelServerName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelServerName.Location = new System.Drawing.Point(3, 66);
            this.labelServerName.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(39, 16);
            this.labelServerName.TabIndex = 4;
            this.labelServerName.Text = "Server";
            // 
            // textServerName
            // 
            this.textServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textServerName.Location = new System.Drawing.Point(95, 63);
            this.textServerName.Name = "textServerName";
            this.textServerName.Size = new System.Drawing.Size(177, 21);
            this.textServerName.TabIndex = 5;
            // 
            // labelPort
            // 
            this.labelPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPort.AutoSize = true;
            this.labelPort.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPort.Location = new System.Drawing.Point(278, 66);
            this.labelPort.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(27, 16);
            this.labelPort.TabIndex = 6;
            this.labelPort.Text = "Port";
            // 
            // textPort
            // 
            this.textPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textPort.Location = new System.Drawing.Point(310, 63);
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(40, 21);
            this.textPort.TabIndex = 7;
            this.textPort.Text = "25";
            // 
            // checkSsl
            // 
            this.checkSsl.AutoSize = true;
            this.checkSsl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkSsl.Location = new System.Drawing.Point(6, 90);
            this.checkSsl.Name = "checkSsl";
            this.checkSsl.Size = new System.Drawing.Size(227, 17);
            this.checkSsl.TabIndex = 8;
            this.checkSsl.Text = "Server requires a secure connection (SSL)";
            // 
            // checkAuthRequired
            // 
            this.checkAuthRequired.AutoSize = true;
            this.checkAuthRequired.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkAuthRequired.Location = new System.Drawing.Point(6, 113);
            this.checkAuthRequired.Name = "checkAuthRequired";
            this.checkAuthRequired.Size = new System.Drawing.Size(247, 17);
            this.checkAuthRequired.TabIndex = 10;
            this.checkAuthRequired.Text = "Outgoing SMTP server requires authentication";
            // 
            // textPassword
            // 
            this.textPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textPassword.Location = new System.Drawing.Point(95, 163);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(255, 21);
            this.textPassword.TabIndex = 15;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // textLogin
            // 
            this.textLogin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textLogin.Location = new System.Drawing.Point(95, 136);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new System.Drawing.Size(255, 21);
            this.textLogin.TabIndex = 13;
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(23, 139);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(32, 13);
            this.labelLogin.TabIndex = 12;
            this.labelLogin.Text = "Login";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(23, 166);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(53, 13);
            this.labelPassword.TabIndex = 14;
            this.labelPassword.Text = "Password";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(233, 327);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(314, 327);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelBevel
            // 
            this.labelBevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelBevel.Location = new System.Drawing.Point(-7, 315);
            this.labelBevel.Name = "labelBevel";
            this.labelBevel.Size = new System.Drawing.Size(423, 2);
            this.labelBevel.TabIndex = 31;
            // 
            // radioUseSmtp
            // 
            this.radioUseSmtp.AutoSize = true;
            this.radioUseSmtp.Location = new System.Drawing.Point(12, 76);
            this.radioUseSmtp.Name = "radioUseSmtp";
            this.radioUseSmtp.Size = new System.Drawing.Size(106, 17);
            this.radioUseSmtp.TabIndex = 4;
            this.radioUseSmtp.Text = "Use SMTP server";
            this.radioUseSmtp.UseVisualStyleBackColor = true;
            // 
            // radioUseCloudBackup
            // 
            this.radioUseCloudBackup.AutoSize = true;
            this.radioUseCloudBackup.Checked = true;
            this.radioUseCloudBackup.Location = new System.Drawing.Point(12, 53);
            this.radioUseCloudBackup.Name = "radioUseCloudBackup";
            this.radioUseCloudBackup.Size = new System.Drawing.Size(225, 17);
            this.radioUseCloudBackup.TabIndex = 3;
            this.radioUseCloudBackup.TabStop = true;
            this.radioUseCloudBackup.Text = "Use SQL Cloud Backup notification service";
            this.radioUseCloudBackup.UseVisualStyleBackColor = true;
            // 
            // infoUseTALRERIX
            // 
            this.infoUseTALRERIX.BackColor = System.Drawing.Color.Transparent;
            this.infoUseTALRERIX.Location = new System.Drawing.Point(243, 54);
            this.infoUseTALRERIX.Name = "infoUseTALRERIX";
            this.infoUseTALRERIX.Size = new System.Drawing.Size(19, 19);
            this.infoUseTALRERIX.TabIndex = 35;
            // 
            // infoUseSMTP
            // 
            this.infoUseSMTP.BackColor = System.Drawing.Color.Transparent;
            this.infoUseSMTP.Location = new System.Drawing.Point(122, 77);
            this.infoUseSMTP.Name = "infoUseSMTP";
            this.infoUseSMTP.Size = new System.Drawing.Size(19, 19);
            this.infoUseSMTP.TabIndex = 34;
            // 
            // panelSmtp
            // 
            this.panelSmtp.Controls.Add(this.textFromEmail);
            this.panelSmtp.Controls.Add(this.textDisplayName);
            this.panelSmtp.Controls.Add(this.labelFromEmail);
            this.panelSmtp.Controls.Add(this.labelDisplayName);
            this.panelSmtp.Controls.Add(this.textServerName);
            this.panelSmtp.Controls.Add(this.labelServerName);
            this.panelSmtp.Controls.Add(this.textPort);
            this.panelSmtp.Controls.Add(this.labelPassword);
            this.panelSmtp.Controls.Add(this.labelPort);
            this.panelSmtp.Controls.Add(this.labelLogin);
            this.panelSmtp.Controls.Add(this.checkSsl);
            this.panelSmtp.Controls.Add(this.textPassword);
            this.panelSmtp.Controls.Add(this.checkAuthRequired);
            this.panelSmtp.Controls.Add(this.textLogin);
            this.panelSmtp.Enabled = false;
            this.panelSmtp.Location = new System.Drawing.Point(26, 102);
            this.panelSmtp.Name = "panelSmtp";
            this.panelSmtp.Size = new System.Drawing.Size(353, 204);
            this.panelSmtp.TabIndex = 5;
            // 
            // textDefaultEmail
            // 
            this.textDefaultEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textDefaultEmail.Location = new System.Drawing.Point(101, 12);
            this.textDefaultEmail.Name = "textDefaultEmail";
            this.textDefaultEmail.Size = new System.Drawing.Size(275, 21);
            this.textDefaultEmail.TabIndex = 2;
            // 
            // labelDefaultEmail
            // 
            this.labelDefaultEmail.AutoSize = true;
            this.labelDefaultEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDefaultEmail.Location = new System.Drawing.Point(9, 15);
            this.labelDefaultEmail.MinimumSize = new System.Drawing.Size(0, 16);
            this.labelDefaultEmail.Name = "labelDefaultEmail";
            this.labelDefaultEmail.Size = new System.Drawing.Size(86, 16);
            this.labelDefaultEmail.TabIndex = 1;
            this.labelDefaultEmail.Text = "Default recipient";
            // 
            // EmailSettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(401, 362);
            this.Controls.Add(this.textDefaultEmail);
            this.Controls.Add(this.labelDefaultEmail);
            this.Controls.Add(this.panelSmtp);
            this.Controls.Add(this.infoUseSMTP);
            this.Controls.Add(this.radioUseCloudBackup);
            this.Controls.Add(this.radioUseSmtp);
            this.Controls.Add(this.labelBevel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.infoUseTALRERIX);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.panelSmtp.ResumeLayout(false);
            this.panelSmtp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code

        /// <param name="settings">If not null, the form will be initialized with data from this object, otherwise the controls will be empty</param>
        public EmailSettingsForm( Engine.AgentWrapper agentWrapper, TransEmailSettings settings )
        {
            _Agent = agentWrapper;

            InitializeComponent();

            // The info icons only exist after InitializeComponent, so their tooltips must be set
            // after it.
            infoUseTALRERIX.SetTooltip("If this option is selected, the program sends notification using the SQL Cloud Backup notification service.\r\nYou don’t need to configure additional settings to use this option.");
            infoUseSMTP.SetTooltip("If this option is selected, the program sends notification using SMTP server.");

            // Handlers are attached before the controls are filled, so the Checked assignments
            // below raise CheckedChanged. For example, loading SmtpServer mode enables panelSmtp,
            // and loading AuthenticationRequired = true re-enables the credential fields.
            LinkHandlers();

            // A null settings or empty SmtpSettings gives null here, and the SMTP fields keep
            // their designer defaults, such as port "25".
            SmtpServerSettings smtpSettings = GetSmtpSettingsForDisplay( settings );
            if( settings != null )
            {
                textDefaultEmail.Text = settings.DefaultEmailList;

                // The stored integer is cast back to the enum. An unrecognized value throws
                // NotSupportedException, so no form is constructed.
                var mode = (NotificationDeliveryMode)settings.DeliveryMode;
                switch( mode )
                {
                    case NotificationDeliveryMode.CloudBackupServer: radioUseCloudBackup.Checked = true; break;
                    case NotificationDeliveryMode.SmtpServer: radioUseSmtp.Checked = true; break;
                    default:
                        throw new NotSupportedException( mode.ToString() );
                }
            }
            if( smtpSettings != null )
            {
                textDisplayName.Text = smtpSettings.DisplayName;
                textFromEmail.Text = smtpSettings.FromEmail;
                textServerName.Text = smtpSettings.Host;
                textLogin.Text = smtpSettings.Login;
                textPassword.Text = smtpSettings.Password;
                // A stored port of 0 or less leaves the default "25" showing. GetSettings stores 0
                // when the port box is empty or unparsable, so such a value reappears as 25.
                if( smtpSettings.Port > 0 )
                    textPort.Text = smtpSettings.Port.ToString();
                checkAuthRequired.Checked = smtpSettings.AuthenticationRequired;
                checkSsl.Checked = smtpSettings.UseSsl;
            }

            Text = "E-mail settings";
        }

        /// <summary>
        /// Returns null when settings is null or carries no SMTP XML; otherwise
        /// SmtpServerSettings.LoadFromXml builds the object from the XML.
        /// </summary>
        private static SmtpServerSettings GetSmtpSettingsForDisplay( TransEmailSettings settings )
        {
            return settings == null || String.IsNullOrEmpty( settings.SmtpSettings ) ? 
                                        (SmtpServerSettings)null : 
                                        SmtpServerSettings.LoadFromXml( settings.SmtpSettings );
        }

        private void LinkHandlers()
        {
            // Both radios share this handler. On a switch each of them fires, and each recomputes
            // the panel state from radioUseSmtp, so the order does not matter.
            EventHandler enableAllHandler = delegate( object sender, EventArgs e )
                                            {
                                                panelSmtp.Enabled = radioUseSmtp.Checked;
                                            };
            radioUseSmtp.CheckedChanged += enableAllHandler;
            radioUseCloudBackup.CheckedChanged += enableAllHandler;

            checkAuthRequired.CheckedChanged += delegate( object sender, EventArgs e )
                                                {
                                                    // One chained assignment keeps both credential
                                                    // labels and both text boxes in step with the
                                                    // checkbox.
                                                    labelLogin.Enabled = labelPassword.Enabled = textLogin.Enabled = textPassword.Enabled = checkAuthRequired.Checked;
                                                };
            // Only an OK result is validated; Cancel or the close box closes without checks.
            // Setting e.Cancel keeps the dialog open, so a caller that reads GetSettings after OK
            // gets fields that passed these checks.
            FormClosing += delegate( object sender, FormClosingEventArgs e )
                           {
                               if( DialogResult != System.Windows.Forms.DialogResult.OK )
                                   return;

                               string error = ValidateFields();
                               if( !String.IsNullOrEmpty( error ) )
                               {
                                   MsgBox.ShowExclamation( this, error );
                                   e.Cancel = true;
                                   return;
                               }

                               // Cloud delivery is checked again here because cloud is the
                               // designer default. A cloud mode loaded from settings never changes
                               // a radio, so warnCloudHandler would not have run.
                               if( radioUseCloudBackup.Checked && !CanSendViaCloud() )
                               {
                                   OfferUpgrade();
                                   e.Cancel = true;
                               }
                           };
            // Attached only to radioUseSmtp, which raises CheckedChanged whether it becomes
            // checked or unchecked. When the user moves from SMTP to cloud without permission, the
            // handler sees cloud checked, shows OfferUpgrade and switches back to SMTP.
            EventHandler warnCloudHandler = delegate( object sender, EventArgs e )
                                            {
                                                if( radioUseCloudBackup.Checked && !CanSendViaCloud() )
                                                {
                                                    OfferUpgrade();
                                                    radioUseSmtp.Checked = true;
                                                }
                                            };
            radioUseSmtp.CheckedChanged += warnCloudHandler;
        }

        /// <summary>
        /// Validates the fields content and focuses the control containing wrong text
        /// </summary>
        /// <returns>An error message or an empty string</returns>
        private string ValidateFields()
        {
            // The default recipient is required in both modes. It is trimmed for validation, but
            // the message shows the raw text.
            if( !Utils.EmailValidator.Validate( textDefaultEmail.Text.Trim() ) )
            {
                textDefaultEmail.Focus();
                return String.Format( "The specified email address is not valid: {0}", textDefaultEmail.Text );
            }

            // SMTP 
            if( radioUseSmtp.Checked )
            {
                if( !Utils.EmailValidator.Validate( textFromEmail.Text.Trim() ) )
                {
                    textFromEmail.Focus();
                    return "Please specify the correct sender email address.";
                }

                // The server, login and password checks return a message without moving focus,
                // unlike the e-mail checks.
                if( String.IsNullOrEmpty( textServerName.Text.Trim() ) )
                    return "Please specify a server name";

                if( checkAuthRequired.Checked )
                {
                    if( String.IsNullOrEmpty( textLogin.Text.Trim() ) )
                        return "Please specify a login.";

                    if( String.IsNullOrEmpty( textPassword.Text.Trim() ) )
                        return "Please specify a password.";
                }

                string portStr = textPort.Text.Trim();
                int port;
                // An empty port passes and later becomes 0. Any text that parses as an Int32
                // passes, for example "70000" or "-1"; "abc" fails.
                if( portStr.Length > 0 && !Int32.TryParse( portStr, out port ) )
                    return "Please specify a valid port number.";
            }

            return String.Empty;
        }

        public TransEmailSettings GetSettings()
        {
            if( radioUseSmtp.Checked )
            {
                var smtpSettings = new SmtpServerSettings
                {
                    DisplayName = textDisplayName.Text.Trim(),
                    FromEmail = textFromEmail.Text.Trim(),
                    Host = textServerName.Text.Trim(),
                    Login = textLogin.Text.Trim(),
                    Password = textPassword.Text.Trim(),
                    AuthenticationRequired = checkAuthRequired.Checked,
                    UseSsl = checkSsl.Checked
                };

                // TryParse writes straight into the Port field and leaves 0 when the text is empty
                // or not a number.
                int.TryParse( textPort.Text.Trim(), out smtpSettings.Port );

                string settingsStr = smtpSettings.ToXml();

                return new TransEmailSettings
                       {
                           DeliveryMode = NotificationDeliveryMode.SmtpServer.GetHashCode(),
                           SmtpSettings = settingsStr,
                           DefaultEmailList = textDefaultEmail.Text
                       };
            }

            if( radioUseCloudBackup.Checked )
            {
                return new TransEmailSettings
                       {
                           DeliveryMode = NotificationDeliveryMode.CloudBackupServer.GetHashCode(),
                           SmtpSettings = null,
                           DefaultEmailList = textDefaultEmail.Text
                       };
            }

            // Reached only when neither radio is checked.
            return null;
        }

        private bool CanSendViaCloud()
        {
            // Both the subscription quota and the notification flag must allow it. OfferUpgrade
            // tests the same two conditions in the same order to pick its message.
            if( !_Agent.Features.CanDo( SharedLocalBLL.Features.QuotaCanDo.RequestNotification ) )
                return false;
            if( !_Agent.Features.CanUseNotifications )
                return false;

            return true;
        }

        private void OfferUpgrade()
        {
            string message;
            ButtonDescription[] buttons;
            // The quota failure is reported first. When both checks pass, the method returns
            // without showing anything.
            if( !_Agent.Features.CanDo( SharedLocalBLL.Features.QuotaCanDo.RequestNotification ) )
            {
                message = "Your subscription plan doesn’t allow to use SQL Cloud Backup notification service. Please upgrade your subscription to use this feature.";
                buttons = new[]
                          {
                              new ButtonDescription(DialogResult.Yes, "Upgrade Now"),
                              new ButtonDescription(DialogResult.No, "Close"),
                          };
            }
            else if( !_Agent.Features.CanUseNotifications )
            {
                message = "You cannot use SQL Cloud Backup notification service until the SQL Cloud Backup account is registered. Please go to the Customer Portal (Help > Login to Customer Portal) to register the account.";
                // Only a Close button is offered here, so the upgrade link below is reached from
                // the quota case.
                buttons = new[]
                          {
                              new ButtonDescription(DialogResult.No, "Close"),
                          };
            }
            else
                return;

            var msg = new CommonMessageForm();
            var msgBoxSettings = new AdvancedMsgBoxSettings
                                 {
                                     Buttons = buttons,
                                     Icon = MessageBoxIcon.Asterisk,
                                 };
            var res = msg.Show( this, message, msgBoxSettings );
            // Choosing "Upgrade Now" opens the customer portal with the Upgrade action, using this
            // form as owner.
            if( res == DialogResult.Yes )
                Utils.LinkOpener.LoginToCustomerPortal( this, _Agent, Engine.LoginToCustomerPortal_Action.Upgrade );
        }
    }
}
