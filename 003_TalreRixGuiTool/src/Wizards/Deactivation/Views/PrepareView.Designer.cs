namespace TalreRix.GuiTool.Wizards.Deactivation.Views
{
    partial class PrepareView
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
            this.labelInfo = new System.Windows.Forms.Label();
            this.radioAgent = new System.Windows.Forms.RadioButton();
            this.radioAccount = new System.Windows.Forms.RadioButton();
            this.checkConfirm = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(450, 30);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "A deactivated agent makes no backups and uploads nothing until it is activated again.";
            // 
            // radioAgent
            // 
            this.radioAgent.Location = new System.Drawing.Point(20, 40);
            this.radioAgent.Name = "radioAgent";
            this.radioAgent.Size = new System.Drawing.Size(420, 20);
            this.radioAgent.TabIndex = 1;
            this.radioAgent.Text = "Deactivate this agent only (the account and its backups stay)";
            // 
            // radioAccount
            // 
            this.radioAccount.Location = new System.Drawing.Point(20, 70);
            this.radioAccount.Name = "radioAccount";
            this.radioAccount.Size = new System.Drawing.Size(420, 20);
            this.radioAccount.TabIndex = 2;
            this.radioAccount.Text = "Deactivate the account (all backup history is deleted)";
            // 
            // checkConfirm
            // 
            this.checkConfirm.Location = new System.Drawing.Point(0, 110);
            this.checkConfirm.Name = "checkConfirm";
            this.checkConfirm.Size = new System.Drawing.Size(450, 20);
            this.checkConfirm.TabIndex = 3;
            this.checkConfirm.Text = "Yes, I want to deactivate";
            // 
            // PrepareView
            // 
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.radioAgent);
            this.Controls.Add(this.radioAccount);
            this.Controls.Add(this.checkConfirm);
            this.Name = "PrepareView";
            this.Size = new System.Drawing.Size(450, 250);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelInfo;
        internal System.Windows.Forms.RadioButton radioAgent;
        internal System.Windows.Forms.RadioButton radioAccount;
        internal System.Windows.Forms.CheckBox checkConfirm;
    }
}
