namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Views
{
    partial class SelectSqlServerView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelInstance = new System.Windows.Forms.Label();
            this.comboInstance = new System.Windows.Forms.ComboBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.radioWin = new System.Windows.Forms.RadioButton();
            this.radioSql = new System.Windows.Forms.RadioButton();
            this.labelLogin = new System.Windows.Forms.Label();
            this.textLogin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelInstance
            // 
            this.labelInstance.AutoSize = true;
            this.labelInstance.Location = new System.Drawing.Point(0, 3);
            this.labelInstance.Name = "labelInstance";
            this.labelInstance.Size = new System.Drawing.Size(64, 13);
            this.labelInstance.TabIndex = 0;
            this.labelInstance.Text = "SQL Server:";
            // 
            // comboInstance
            // 
            this.comboInstance.Location = new System.Drawing.Point(120, 0);
            this.comboInstance.Name = "comboInstance";
            this.comboInstance.Size = new System.Drawing.Size(250, 21);
            this.comboInstance.TabIndex = 1;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(376, 0);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 2;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // radioWin
            // 
            this.radioWin.AutoSize = true;
            this.radioWin.Location = new System.Drawing.Point(3, 40);
            this.radioWin.Name = "radioWin";
            this.radioWin.Size = new System.Drawing.Size(160, 17);
            this.radioWin.TabIndex = 3;
            this.radioWin.Text = "Windows authentication";
            this.radioWin.UseVisualStyleBackColor = true;
            // 
            // radioSql
            // 
            this.radioSql.AutoSize = true;
            this.radioSql.Location = new System.Drawing.Point(3, 63);
            this.radioSql.Name = "radioSql";
            this.radioSql.Size = new System.Drawing.Size(170, 17);
            this.radioSql.TabIndex = 4;
            this.radioSql.Text = "SQL Server authentication";
            this.radioSql.UseVisualStyleBackColor = true;
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(20, 92);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(36, 13);
            this.labelLogin.TabIndex = 5;
            this.labelLogin.Text = "Login:";
            // 
            // textLogin
            // 
            this.textLogin.Location = new System.Drawing.Point(120, 89);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new System.Drawing.Size(250, 21);
            this.textLogin.TabIndex = 6;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(20, 119);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(57, 13);
            this.labelPassword.TabIndex = 7;
            this.labelPassword.Text = "Password:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(120, 116);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(250, 21);
            this.textPassword.TabIndex = 8;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // SelectSqlServerView
            // 
            this.Controls.Add(this.labelInstance);
            this.Controls.Add(this.comboInstance);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.radioWin);
            this.Controls.Add(this.radioSql);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.textLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textPassword);
            this.Name = "SelectSqlServerView";
            this.Size = new System.Drawing.Size(460, 250);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelInstance;
        private System.Windows.Forms.ComboBox comboInstance;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.RadioButton radioWin;
        private System.Windows.Forms.RadioButton radioSql;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TextBox textLogin;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textPassword;
    }
}
