namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	partial class ChoiceView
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
			this.labelQuestion = new System.Windows.Forms.Label();
			this.radioFirst = new System.Windows.Forms.RadioButton();
			this.radioSecond = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// labelQuestion
			// 
			this.labelQuestion.Location = new System.Drawing.Point(0, 0);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(450, 30);
			this.labelQuestion.TabIndex = 0;
			// 
			// radioFirst
			// 
			this.radioFirst.Location = new System.Drawing.Point(20, 40);
			this.radioFirst.Name = "radioFirst";
			this.radioFirst.Size = new System.Drawing.Size(420, 20);
			this.radioFirst.TabIndex = 1;
			// 
			// radioSecond
			// 
			this.radioSecond.Location = new System.Drawing.Point(20, 70);
			this.radioSecond.Name = "radioSecond";
			this.radioSecond.Size = new System.Drawing.Size(420, 20);
			this.radioSecond.TabIndex = 2;
			// 
			// ChoiceView
			// 
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.radioFirst);
			this.Controls.Add(this.radioSecond);
			this.Name = "ChoiceView";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal System.Windows.Forms.Label labelQuestion;
		internal System.Windows.Forms.RadioButton radioFirst;
		internal System.Windows.Forms.RadioButton radioSecond;
	}
}
