using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.TabbedDialogs.Options
{
    partial class AuthTab
    {
        private System.ComponentModel.IContainer components = null;

        private Label labelDescription;
        private Label labelLogin;
        private TextBox textLogin;
        private Label labelPassword;
        private TextBox textPassword;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelDescription = new Label();
            this.labelLogin = new Label();
            this.textLogin = new TextBox();
            this.labelPassword = new Label();
            this.textPassword = new TextBox();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new Point(10, 12);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(440, 30);
            this.labelDescription.Text = "The SQL Cloud Backup account this agent works under.";
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new Point(10, 53);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Text = "&Login:";
            // 
            // textLogin
            // 
            this.textLogin.Location = new Point(100, 50);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new Size(250, 21);
            this.textLogin.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(10, 83);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "&Password:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new Point(100, 80);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new Size(250, 21);
            this.textPassword.TabIndex = 2;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // AuthTab
            // 
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.textLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textPassword);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "AuthTab";
            this.Size = new Size(460, 290);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
