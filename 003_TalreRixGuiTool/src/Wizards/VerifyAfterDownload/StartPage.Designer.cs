namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    partial class StartPage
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
            this.labelFile = new System.Windows.Forms.Label();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelFile
            // 
            this.labelFile.Location = new System.Drawing.Point(3, 3);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(480, 60);
            this.labelFile.TabIndex = 0;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(3, 74);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.TabIndex = 1;
            this.labelPassphrase.Text = "Passphrase:";
            // 
            // textPassphrase
            // 
            this.textPassphrase.Location = new System.Drawing.Point(90, 71);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(250, 20);
            this.textPassphrase.TabIndex = 2;
            this.textPassphrase.UseSystemPasswordChar = true;
            this.textPassphrase.TextChanged += new System.EventHandler(this.textPassphrase_TextChanged);
            // 
            // StartPage
            // 
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.labelPassphrase);
            this.Controls.Add(this.textPassphrase);
            this.Name = "StartPage";
            this.Size = new System.Drawing.Size(490, 110);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Label labelPassphrase;
        private System.Windows.Forms.TextBox textPassphrase;
    }
}
