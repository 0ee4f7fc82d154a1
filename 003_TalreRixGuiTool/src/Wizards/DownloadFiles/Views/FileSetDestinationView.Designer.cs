namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    partial class FileSetDestinationView
    {
        private System.Windows.Forms.RadioButton radioOriginal;
        private System.Windows.Forms.RadioButton radioFolder;
        private System.Windows.Forms.TextBox textFolder;
        private System.Windows.Forms.Label labelPassphrase;
        private System.Windows.Forms.TextBox textPassphrase;
        private System.Windows.Forms.GroupBox groupExisting;
        private System.Windows.Forms.RadioButton radioOverwrite;
        private System.Windows.Forms.RadioButton radioKeep;

        private void InitializeComponent()
        {
            this.radioOriginal = new System.Windows.Forms.RadioButton();
            this.radioFolder = new System.Windows.Forms.RadioButton();
            this.textFolder = new System.Windows.Forms.TextBox();
            this.labelPassphrase = new System.Windows.Forms.Label();
            this.textPassphrase = new System.Windows.Forms.TextBox();
            this.groupExisting = new System.Windows.Forms.GroupBox();
            this.radioOverwrite = new System.Windows.Forms.RadioButton();
            this.radioKeep = new System.Windows.Forms.RadioButton();
            this.groupExisting.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioOriginal
            // 
            this.radioOriginal.AutoSize = true;
            this.radioOriginal.Location = new System.Drawing.Point(8, 8);
            this.radioOriginal.Name = "radioOriginal";
            this.radioOriginal.TabIndex = 0;
            this.radioOriginal.Text = "Restore to the &original location";
            // 
            // radioFolder
            // 
            this.radioFolder.AutoSize = true;
            this.radioFolder.Location = new System.Drawing.Point(8, 32);
            this.radioFolder.Name = "radioFolder";
            this.radioFolder.TabIndex = 1;
            this.radioFolder.Text = "Restore to this &folder:";
            // 
            // textFolder
            // 
            this.textFolder.Location = new System.Drawing.Point(26, 56);
            this.textFolder.Name = "textFolder";
            this.textFolder.Size = new System.Drawing.Size(400, 21);
            this.textFolder.TabIndex = 2;
            // 
            // labelPassphrase
            // 
            this.labelPassphrase.AutoSize = true;
            this.labelPassphrase.Location = new System.Drawing.Point(8, 92);
            this.labelPassphrase.Name = "labelPassphrase";
            this.labelPassphrase.Text = "&Passphrase";
            // 
            // textPassphrase
            // 
            this.textPassphrase.Location = new System.Drawing.Point(100, 89);
            this.textPassphrase.Name = "textPassphrase";
            this.textPassphrase.Size = new System.Drawing.Size(210, 21);
            this.textPassphrase.TabIndex = 3;
            this.textPassphrase.UseSystemPasswordChar = true;
            // 
            // groupExisting
            // 
            this.groupExisting.Controls.Add(this.radioKeep);
            this.groupExisting.Controls.Add(this.radioOverwrite);
            this.groupExisting.Location = new System.Drawing.Point(8, 124);
            this.groupExisting.Name = "groupExisting";
            this.groupExisting.Size = new System.Drawing.Size(418, 70);
            this.groupExisting.TabIndex = 4;
            this.groupExisting.TabStop = false;
            this.groupExisting.Text = "When a file exists already";
            // 
            // radioOverwrite
            // 
            this.radioOverwrite.AutoSize = true;
            this.radioOverwrite.Checked = true;
            this.radioOverwrite.Location = new System.Drawing.Point(10, 20);
            this.radioOverwrite.Name = "radioOverwrite";
            this.radioOverwrite.TabIndex = 0;
            this.radioOverwrite.TabStop = true;
            this.radioOverwrite.Text = "O&verwrite it";
            // 
            // radioKeep
            // 
            this.radioKeep.AutoSize = true;
            this.radioKeep.Location = new System.Drawing.Point(10, 44);
            this.radioKeep.Name = "radioKeep";
            this.radioKeep.TabIndex = 1;
            this.radioKeep.Text = "&Keep it";
            // 
            // FileSetDestinationView
            // 
            this.Controls.Add(this.groupExisting);
            this.Controls.Add(this.textPassphrase);
            this.Controls.Add(this.labelPassphrase);
            this.Controls.Add(this.textFolder);
            this.Controls.Add(this.radioFolder);
            this.Controls.Add(this.radioOriginal);
            this.Name = "FileSetDestinationView";
            this.Size = new System.Drawing.Size(464, 220);
            this.groupExisting.ResumeLayout(false);
            this.groupExisting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
