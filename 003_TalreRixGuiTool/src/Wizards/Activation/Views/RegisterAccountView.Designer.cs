namespace TalreRix.GuiTool.Wizards.Activation.Views
{
	partial class RegisterAccountView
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
			this.labelFirstName = new System.Windows.Forms.Label();
			this.textFirstName = new System.Windows.Forms.TextBox();
			this.labelLastName = new System.Windows.Forms.Label();
			this.textLastName = new System.Windows.Forms.TextBox();
			this.labelCompany = new System.Windows.Forms.Label();
			this.textCompany = new System.Windows.Forms.TextBox();
			this.labelEmail = new System.Windows.Forms.Label();
			this.textEmail = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textPassword = new System.Windows.Forms.TextBox();
			this.labelStrength = new System.Windows.Forms.Label();
			this.labelConfirm = new System.Windows.Forms.Label();
			this.textConfirm = new System.Windows.Forms.TextBox();
			this.labelCountry = new System.Windows.Forms.Label();
			this.comboCountry = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// labelFirstName
			// 
			this.labelFirstName.Location = new System.Drawing.Point(0, 3);
			this.labelFirstName.Name = "labelFirstName";
			this.labelFirstName.Size = new System.Drawing.Size(100, 20);
			this.labelFirstName.TabIndex = 0;
			this.labelFirstName.Text = "First name:";
			// 
			// textFirstName
			// 
			this.textFirstName.Location = new System.Drawing.Point(110, 0);
			this.textFirstName.Name = "textFirstName";
			this.textFirstName.Size = new System.Drawing.Size(250, 20);
			this.textFirstName.TabIndex = 1;
			// 
			// labelLastName
			// 
			this.labelLastName.Location = new System.Drawing.Point(0, 31);
			this.labelLastName.Name = "labelLastName";
			this.labelLastName.Size = new System.Drawing.Size(100, 20);
			this.labelLastName.TabIndex = 2;
			this.labelLastName.Text = "Last name:";
			// 
			// textLastName
			// 
			this.textLastName.Location = new System.Drawing.Point(110, 28);
			this.textLastName.Name = "textLastName";
			this.textLastName.Size = new System.Drawing.Size(250, 20);
			this.textLastName.TabIndex = 3;
			// 
			// labelCompany
			// 
			this.labelCompany.Location = new System.Drawing.Point(0, 59);
			this.labelCompany.Name = "labelCompany";
			this.labelCompany.Size = new System.Drawing.Size(100, 20);
			this.labelCompany.TabIndex = 4;
			this.labelCompany.Text = "Company:";
			// 
			// textCompany
			// 
			this.textCompany.Location = new System.Drawing.Point(110, 56);
			this.textCompany.Name = "textCompany";
			this.textCompany.Size = new System.Drawing.Size(250, 20);
			this.textCompany.TabIndex = 5;
			// 
			// labelEmail
			// 
			this.labelEmail.Location = new System.Drawing.Point(0, 87);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(100, 20);
			this.labelEmail.TabIndex = 6;
			this.labelEmail.Text = "E-mail:";
			// 
			// textEmail
			// 
			this.textEmail.Location = new System.Drawing.Point(110, 84);
			this.textEmail.Name = "textEmail";
			this.textEmail.Size = new System.Drawing.Size(250, 20);
			this.textEmail.TabIndex = 7;
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(0, 115);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(100, 20);
			this.labelPassword.TabIndex = 8;
			this.labelPassword.Text = "Password:";
			// 
			// textPassword
			// 
			this.textPassword.Location = new System.Drawing.Point(110, 112);
			this.textPassword.Name = "textPassword";
			this.textPassword.Size = new System.Drawing.Size(250, 20);
			this.textPassword.TabIndex = 9;
			this.textPassword.UseSystemPasswordChar = true;
			// 
			// labelStrength
			// 
			this.labelStrength.Location = new System.Drawing.Point(370, 115);
			this.labelStrength.Name = "labelStrength";
			this.labelStrength.Size = new System.Drawing.Size(80, 20);
			this.labelStrength.TabIndex = 10;
			// 
			// labelConfirm
			// 
			this.labelConfirm.Location = new System.Drawing.Point(0, 143);
			this.labelConfirm.Name = "labelConfirm";
			this.labelConfirm.Size = new System.Drawing.Size(100, 20);
			this.labelConfirm.TabIndex = 11;
			this.labelConfirm.Text = "Confirm:";
			// 
			// textConfirm
			// 
			this.textConfirm.Location = new System.Drawing.Point(110, 140);
			this.textConfirm.Name = "textConfirm";
			this.textConfirm.Size = new System.Drawing.Size(250, 20);
			this.textConfirm.TabIndex = 12;
			this.textConfirm.UseSystemPasswordChar = true;
			// 
			// labelCountry
			// 
			this.labelCountry.Location = new System.Drawing.Point(0, 171);
			this.labelCountry.Name = "labelCountry";
			this.labelCountry.Size = new System.Drawing.Size(100, 20);
			this.labelCountry.TabIndex = 13;
			this.labelCountry.Text = "Country:";
			// 
			// comboCountry
			// 
			this.comboCountry.Location = new System.Drawing.Point(110, 168);
			this.comboCountry.Name = "comboCountry";
			this.comboCountry.Size = new System.Drawing.Size(250, 20);
			this.comboCountry.TabIndex = 14;
			this.comboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// RegisterAccountView
			// 
			this.Controls.Add(this.labelFirstName);
			this.Controls.Add(this.textFirstName);
			this.Controls.Add(this.labelLastName);
			this.Controls.Add(this.textLastName);
			this.Controls.Add(this.labelCompany);
			this.Controls.Add(this.textCompany);
			this.Controls.Add(this.labelEmail);
			this.Controls.Add(this.textEmail);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textPassword);
			this.Controls.Add(this.labelStrength);
			this.Controls.Add(this.labelConfirm);
			this.Controls.Add(this.textConfirm);
			this.Controls.Add(this.labelCountry);
			this.Controls.Add(this.comboCountry);
			this.Name = "RegisterAccountView";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal System.Windows.Forms.Label labelFirstName;
		internal System.Windows.Forms.TextBox textFirstName;
		internal System.Windows.Forms.Label labelLastName;
		internal System.Windows.Forms.TextBox textLastName;
		internal System.Windows.Forms.Label labelCompany;
		internal System.Windows.Forms.TextBox textCompany;
		internal System.Windows.Forms.Label labelEmail;
		internal System.Windows.Forms.TextBox textEmail;
		internal System.Windows.Forms.Label labelPassword;
		internal System.Windows.Forms.TextBox textPassword;
		internal System.Windows.Forms.Label labelStrength;
		internal System.Windows.Forms.Label labelConfirm;
		internal System.Windows.Forms.TextBox textConfirm;
		internal System.Windows.Forms.Label labelCountry;
		internal System.Windows.Forms.ComboBox comboCountry;
	}
}
