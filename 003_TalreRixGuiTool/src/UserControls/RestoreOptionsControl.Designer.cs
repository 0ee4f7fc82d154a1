namespace TalreRix.GuiTool.UserControls
{
	partial class RestoreOptionsControl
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
			this.labelFiles = new System.Windows.Forms.Label();
			this.listFiles = new System.Windows.Forms.ListView();
			this.columnLogical = new System.Windows.Forms.ColumnHeader();
			this.columnType = new System.Windows.Forms.ColumnHeader();
			this.columnTarget = new System.Windows.Forms.ColumnHeader();
			this.labelTargetPath = new System.Windows.Forms.Label();
			this.textTargetPath = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.checkRenameFiles = new System.Windows.Forms.CheckBox();
			this.checkReplace = new System.Windows.Forms.CheckBox();
			this.labelDbExists = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelFiles
			// 
			this.labelFiles.AutoSize = true;
			this.labelFiles.Location = new System.Drawing.Point(0, 0);
			this.labelFiles.Name = "labelFiles";
			this.labelFiles.Text = "Restore the database files as:";
			// 
			// listFiles
			// 
			this.listFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnLogical, this.columnType, this.columnTarget });
			this.listFiles.FullRowSelect = true;
			this.listFiles.HideSelection = false;
			this.listFiles.Location = new System.Drawing.Point(0, 20);
			this.listFiles.MultiSelect = false;
			this.listFiles.Name = "listFiles";
			this.listFiles.Size = new System.Drawing.Size(450, 110);
			this.listFiles.TabIndex = 0;
			this.listFiles.View = System.Windows.Forms.View.Details;
			this.columnLogical.Text = "File";
			this.columnLogical.Width = 110;
			this.columnType.Text = "Type";
			this.columnType.Width = 50;
			this.columnTarget.Text = "Restore as";
			this.columnTarget.Width = 280;
			// 
			// labelTargetPath
			// 
			this.labelTargetPath.AutoSize = true;
			this.labelTargetPath.Location = new System.Drawing.Point(0, 140);
			this.labelTargetPath.Name = "labelTargetPath";
			this.labelTargetPath.Text = "Restore as:";
			// 
			// textTargetPath
			// 
			this.textTargetPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textTargetPath.Location = new System.Drawing.Point(70, 137);
			this.textTargetPath.Name = "textTargetPath";
			this.textTargetPath.Size = new System.Drawing.Size(295, 20);
			this.textTargetPath.TabIndex = 1;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBrowse.Location = new System.Drawing.Point(375, 135);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "Browse...";
			// 
			// checkRenameFiles
			// 
			this.checkRenameFiles.AutoSize = true;
			this.checkRenameFiles.Location = new System.Drawing.Point(0, 170);
			this.checkRenameFiles.Name = "checkRenameFiles";
			this.checkRenameFiles.TabIndex = 3;
			this.checkRenameFiles.Text = "Name the files after the restored database";
			// 
			// checkReplace
			// 
			this.checkReplace.AutoSize = true;
			this.checkReplace.Location = new System.Drawing.Point(0, 195);
			this.checkReplace.Name = "checkReplace";
			this.checkReplace.TabIndex = 4;
			this.checkReplace.Text = "Overwrite the existing database (WITH REPLACE)";
			// 
			// labelDbExists
			// 
			this.labelDbExists.AutoSize = true;
			this.labelDbExists.Location = new System.Drawing.Point(0, 222);
			this.labelDbExists.Name = "labelDbExists";
			// 
			// RestoreOptionsControl
			// 
			this.Controls.Add(this.labelFiles);
			this.Controls.Add(this.listFiles);
			this.Controls.Add(this.labelTargetPath);
			this.Controls.Add(this.textTargetPath);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.checkRenameFiles);
			this.Controls.Add(this.checkReplace);
			this.Controls.Add(this.labelDbExists);
			this.Name = "RestoreOptionsControl";
			this.Size = new System.Drawing.Size(450, 250);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelFiles;
		private System.Windows.Forms.ListView listFiles;
		private System.Windows.Forms.ColumnHeader columnLogical;
		private System.Windows.Forms.ColumnHeader columnType;
		private System.Windows.Forms.ColumnHeader columnTarget;
		private System.Windows.Forms.Label labelTargetPath;
		private System.Windows.Forms.TextBox textTargetPath;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.CheckBox checkRenameFiles;
		private System.Windows.Forms.CheckBox checkReplace;
		private System.Windows.Forms.Label labelDbExists;
	}
}
