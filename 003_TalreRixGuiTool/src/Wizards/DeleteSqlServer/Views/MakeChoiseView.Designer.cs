namespace TalreRix.GuiTool.Wizards.DeleteSqlServer.Views
{
    partial class MakeChoiseView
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
            this.radioFromAgent = new System.Windows.Forms.RadioButton();
            this.labelFromAgent = new System.Windows.Forms.Label();
            this.radioFromConsole = new System.Windows.Forms.RadioButton();
            this.labelFromConsole = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioFromAgent
            // 
            this.radioFromAgent.AutoSize = true;
            this.radioFromAgent.Location = new System.Drawing.Point(3, 3);
            this.radioFromAgent.Name = "radioFromAgent";
            this.radioFromAgent.Size = new System.Drawing.Size(250, 17);
            this.radioFromAgent.TabIndex = 0;
            this.radioFromAgent.Text = "Delete the registration from the agent";
            this.radioFromAgent.UseVisualStyleBackColor = true;
            // 
            // labelFromAgent
            // 
            this.labelFromAgent.Location = new System.Drawing.Point(20, 23);
            this.labelFromAgent.Name = "labelFromAgent";
            this.labelFromAgent.Size = new System.Drawing.Size(430, 30);
            this.labelFromAgent.TabIndex = 1;
            this.labelFromAgent.Text = "The agent stops working with this SQL Server, and the stored procedures this program installed on it are removed.";
            // 
            // radioFromConsole
            // 
            this.radioFromConsole.AutoSize = true;
            this.radioFromConsole.Location = new System.Drawing.Point(3, 63);
            this.radioFromConsole.Name = "radioFromConsole";
            this.radioFromConsole.Size = new System.Drawing.Size(250, 17);
            this.radioFromConsole.TabIndex = 2;
            this.radioFromConsole.Text = "Remove the SQL Server from this console only";
            this.radioFromConsole.UseVisualStyleBackColor = true;
            // 
            // labelFromConsole
            // 
            this.labelFromConsole.Location = new System.Drawing.Point(20, 83);
            this.labelFromConsole.Name = "labelFromConsole";
            this.labelFromConsole.Size = new System.Drawing.Size(430, 30);
            this.labelFromConsole.TabIndex = 3;
            this.labelFromConsole.Text = "The agent keeps the registration and goes on working with this SQL Server.";
            // 
            // MakeChoiseView
            // 
            this.Controls.Add(this.radioFromAgent);
            this.Controls.Add(this.labelFromAgent);
            this.Controls.Add(this.radioFromConsole);
            this.Controls.Add(this.labelFromConsole);
            this.Name = "MakeChoiseView";
            this.Size = new System.Drawing.Size(460, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioFromAgent;
        private System.Windows.Forms.Label labelFromAgent;
        private System.Windows.Forms.RadioButton radioFromConsole;
        private System.Windows.Forms.Label labelFromConsole;
    }
}
