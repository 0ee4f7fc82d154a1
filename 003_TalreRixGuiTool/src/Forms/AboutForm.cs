/*
 * Shows the application's about dialog, sized for the DPI of the current display. On Load it fills
 * in the product name and version from AppInfo. If account info is available, it also shows the
 * owner's name, company and plan description. If not, it hides the license area and shrinks and
 * recentres the window. Paint draws a 48x48 icon that is read from an embedded resource on first
 * use and cached in a static field shared by every instance.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CloudBLL.BLL;
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.Features;

namespace TalreRix.GuiTool.Forms
{
    /// <summary>
    /// Represents "AboutForm"
    /// </summary>
    public class AboutForm : Form
    {
        private readonly AccountStateInfo _Account;
        private Button bOK;
        private Label bevelBottom;
        private Label labelCompanyName;
        private Label labelUser;
        private Label labelVersion;
        private GroupBox groupUserData;
        private Label labelLicenseTitle;
        private TextBox textVersion;

        private Label labelProductName, labelCopyright;
        private Label labelLicenseText;
        private System.ComponentModel.Container components;

        private readonly AgentWrapper _Agent;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        /// <param name="agent"><see cref="AgentWrapper"/></param>
        public AboutForm(AgentWrapper agent)
        {
            InitializeComponent();
            _Agent = agent;
            // Null when the agent or its Features is null; Load uses this null to choose the
            // compact layout without license details.
            _Account = agent?.Features?.Info;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Form"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.bOK = new Button();
            this.bevelBottom = new Label();
            this.labelLicenseTitle = new Label();
            this.groupUserData = new GroupBox();
            this.labelLicenseText = new Label();
            this.labelCompanyName = new Label();
            this.labelUser = new Label();
            this.textVersion = new TextBox();
            this.groupUserData.SuspendLayout();
            this.SuspendLayout();
            //
            // labelProductName
            //
            this.labelProductName.AutoSize = true;
            this.labelProductName.Location = new Point(80, 15);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new Size(0, 13);
            this.labelProductName.TabIndex = 1;
            //
            // labelVersion
            //
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(80, 35);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(42, 13);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "Version";
            //
            // labelCopyright
            //
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new Point(80, 55);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new Size(294, 13);
            this.labelCopyright.TabIndex = 4;
            this.labelCopyright.Text = "Copyright © 2011-2024 Contoso Tools, Inc.";
            //
            // bOK
            //
            this.bOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bOK.DialogResult = DialogResult.OK;
            this.bOK.FlatStyle = FlatStyle.System;
            this.bOK.Location = new Point(337, 214);
            this.bOK.Name = "bOK";
            this.bOK.Size = new Size(75, 23);
            this.bOK.TabIndex = 0;
            this.bOK.Text = "OK";
            //
            // bevelBottom
            //
            this.bevelBottom.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            this.bevelBottom.BorderStyle = BorderStyle.Fixed3D;
            this.bevelBottom.FlatStyle = FlatStyle.Flat;
            this.bevelBottom.Location = new Point(-6, 200);
            this.bevelBottom.Name = "bevelBottom";
            this.bevelBottom.Size = new Size(481, 2);
            this.bevelBottom.TabIndex = 11;
            //
            // labelLicenseTitle
            //
            this.labelLicenseTitle.AutoSize = true;
            this.labelLicenseTitle.Location = new Point(12, 90);
            this.labelLicenseTitle.Name = "labelLicenseTitle";
            this.labelLicenseTitle.Size = new Size(134, 13);
            this.labelLicenseTitle.TabIndex = 5;
            this.labelLicenseTitle.Text = "This product is licensed to:";
            //
            // groupUserData
            //
            this.groupUserData.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.groupUserData.Controls.Add(this.labelLicenseText);
            this.groupUserData.Controls.Add(this.labelCompanyName);
            this.groupUserData.Controls.Add(this.labelUser);
            this.groupUserData.FlatStyle = FlatStyle.Flat;
            this.groupUserData.Location = new Point(12, 105);
            this.groupUserData.Name = "groupUserData";
            this.groupUserData.Size = new Size(400, 77);
            this.groupUserData.TabIndex = 6;
            this.groupUserData.TabStop = false;
            //
            // labelLicenseText
            //
            this.labelLicenseText.AutoSize = true;
            this.labelLicenseText.Location = new Point(5, 55);
            this.labelLicenseText.Name = "labelLicenseText";
            this.labelLicenseText.Size = new Size(55, 13);
            this.labelLicenseText.TabIndex = 10;
            this.labelLicenseText.Text = "<license>";
            //
            // labelCompanyName
            //
            this.labelCompanyName.AutoSize = true;
            this.labelCompanyName.Location = new Point(5, 35);
            this.labelCompanyName.Name = "labelCompanyName";
            this.labelCompanyName.Size = new Size(0, 13);
            this.labelCompanyName.TabIndex = 8;
            //
            // labelUser
            //
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new Point(5, 15);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(0, 13);
            this.labelUser.TabIndex = 7;
            //
            // textVersion
            //
            this.textVersion.BorderStyle = BorderStyle.None;
            this.textVersion.Location = new Point(126, 35);
            this.textVersion.Name = "textVersion";
            this.textVersion.ReadOnly = true;
            this.textVersion.Size = new Size(100, 14);
            this.textVersion.TabIndex = 3;
            //
            // AboutForm
            //
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.bOK;
            this.ClientSize = new Size(424, 250);
            this.Controls.Add(this.groupUserData);
            this.Controls.Add(this.labelLicenseTitle);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.textVersion);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.bevelBottom);
            this.Controls.Add(this.bOK);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Regular,
                                                System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(AboutForm_Load);
            this.Paint += new PaintEventHandler(About_Paint);
            this.groupUserData.ResumeLayout(false);
            this.groupUserData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void AboutForm_Load(object sender, EventArgs e)
        {
            Text = "About " + AppInfo.Name;
            labelProductName.Text = AppInfo.Name;
            textVersion.Text = AppInfo.Version;
            if (_Account == null)
            {
                this.groupUserData.Visible = false;
                this.labelLicenseTitle.Visible = false;
                // Scale factor against the 96 DPI design size; at 144 DPI it is 1.5, so the
                // compact client area becomes 660x207 instead of 440x138.
                float fWidth = CurrentAutoScaleDimensions.Width / 96F;
                float fHeight = CurrentAutoScaleDimensions.Height / 96F;
                this.ClientSize = new Size((int)(440F * fWidth), (int)(138F * fHeight));
                // Centres on the primary screen using the new outer size, because the window was
                // resized after the centre-on-parent placement.
                Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;
                Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;
            }
            else
            {
                this.labelUser.Text = _Account.FirstName + " " + _Account.LastName;
                this.labelCompanyName.Text = _Account.CompanyName;
                labelLicenseText.Text = GetPlanInfo();
            }
        }

        /// <summary>
        /// Cache shared by all AboutForm instances, filled on the first read of MainIcon.
        /// </summary>
        private static Icon _Icon;
        /// <summary>
        /// Gets icon.
        /// </summary>
        public static Icon MainIcon
        {
            get
            {
                // If the resource is not found, _Icon stays null, so every later read repeats the
                // lookup and About_Paint draws nothing.
                if (_Icon == null)
                {
                    using (var resourceStream = Assembly.GetEntryAssembly().GetManifestResourceStream("TalreRix.GuiTool.Images.icon.ico"))
                    {
                        if (resourceStream != null)
                            _Icon = new Icon(resourceStream, 48, 48);
                    }
                }
                return _Icon;
            }
        }

        private void About_Paint(object sender, PaintEventArgs e)
        {
            Icon icon = MainIcon;
            if (icon != null)
            {
                e.Graphics.DrawIcon(icon, 15, 20);
            }
        }

        /// <summary>
        /// Builds "&lt;PlanName&gt; Plan subscription" and appends " (trial until &lt;date&gt;)"
        /// only for trial plans with an end date, shown as a local short date; returns an empty
        /// string when there is no account.
        /// </summary>
        private string GetPlanInfo()
        {
            string sMsg = string.Empty;
            if (_Account != null)
            {
                AccountStateInfoBase oPlan = _Account.CurrentPlan;
                sMsg += string.Format("{0} Plan subscription", oPlan.PlanName);
                if (oPlan.IsTrial)
                {
                    if (oPlan.PeriodEndDate != null)
                        sMsg += string.Format(" (trial until {0})", ((DateTime)oPlan.PeriodEndDate).ToLocalTime().Date.ToShortDateString());
                }
            }
            return sMsg;
        }
    }
}
