using System.Windows.Forms;

namespace TalreRix.GuiTool.Forms.UploadProviders
{
    partial class FtpLocationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelHost = new System.Windows.Forms.Label();
            this.textHost = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.upDownPort = new System.Windows.Forms.NumericUpDown();
            this.labelFolder = new System.Windows.Forms.Label();
            this.textFolder = new System.Windows.Forms.TextBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.textLogin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.upDownPort)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHost
            // 
            this.labelHost.AutoSize = true;
            this.labelHost.Location = new System.Drawing.Point(12, 18);
            this.labelHost.Name = "labelHost";
            this.labelHost.TabIndex = 0;
            this.labelHost.Text = "&Server:";
            // 
            // textHost
            // 
            this.textHost.Location = new System.Drawing.Point(90, 15);
            this.textHost.Name = "textHost";
            this.textHost.Size = new System.Drawing.Size(250, 21);
            this.textHost.TabIndex = 1;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 46);
            this.labelPort.Name = "labelPort";
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = "P&ort:";
            // 
            // upDownPort
            // 
            this.upDownPort.Location = new System.Drawing.Point(90, 43);
            this.upDownPort.Name = "upDownPort";
            this.upDownPort.Size = new System.Drawing.Size(80, 21);
            this.upDownPort.TabIndex = 3;
            this.upDownPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.upDownPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelFolder
            // 
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new System.Drawing.Point(12, 74);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.TabIndex = 4;
            this.labelFolder.Text = "&Folder:";
            // 
            // textFolder
            // 
            this.textFolder.Location = new System.Drawing.Point(90, 71);
            this.textFolder.Name = "textFolder";
            this.textFolder.Size = new System.Drawing.Size(250, 21);
            this.textFolder.TabIndex = 5;
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(12, 102);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.TabIndex = 6;
            this.labelLogin.Text = "&Login:";
            // 
            // textLogin
            // 
            this.textLogin.Location = new System.Drawing.Point(90, 99);
            this.textLogin.Name = "textLogin";
            this.textLogin.Size = new System.Drawing.Size(250, 21);
            this.textLogin.TabIndex = 7;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(12, 130);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 8;
            this.labelPassword.Text = "&Password:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(90, 127);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(250, 21);
            this.textPassword.TabIndex = 9;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(12, 167);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(110, 23);
            this.buttonTest.TabIndex = 10;
            this.buttonTest.Text = "&Test Connection";
            this.buttonTest.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(184, 167);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(265, 167);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FtpLocationForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(354, 202);
            this.Controls.Add(this.labelHost);
            this.Controls.Add(this.textHost);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.upDownPort);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.textFolder);
            this.Controls.Add(this.labelLogin);
            this.Controls.Add(this.textLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FtpLocationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FTP Server";
            ((System.ComponentModel.ISupportInitialize)(this.upDownPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label labelHost;
        private TextBox textHost;
        private Label labelPort;
        private NumericUpDown upDownPort;
        private Label labelFolder;
        private TextBox textFolder;
        private Label labelLogin;
        private TextBox textLogin;
        private Label labelPassword;
        private TextBox textPassword;
        private Button buttonTest;
        private Button buttonOK;
        private Button buttonCancel;
    }
}
