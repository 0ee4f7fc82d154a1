namespace TalreRix.GuiTool.UserControls
{
	partial class RestoreFileControl
	{
		private System.ComponentModel.IContainer components;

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
			this.components = new System.ComponentModel.Container();
			EvteRio.Windows.iGridLib.iGColPattern colPatternCheck = new EvteRio.Windows.iGridLib.iGColPattern();
			EvteRio.Windows.iGridLib.iGColPattern colPatternDate = new EvteRio.Windows.iGridLib.iGColPattern();
			EvteRio.Windows.iGridLib.iGColPattern colPatternBackupType = new EvteRio.Windows.iGridLib.iGColPattern();
			EvteRio.Windows.iGridLib.iGColPattern colPatternSize = new EvteRio.Windows.iGridLib.iGColPattern();
			this.gridRevisionsCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridRevisionsCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridRevisionsCol1CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridRevisionsCol1ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridRevisionsCol2CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridRevisionsCol2ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridRevisionsCol3CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridRevisionsCol3ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.labelRestoreFile = new System.Windows.Forms.Label();
			this.textFilePath = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.waitingSplash = new WaitingSplash(this.components);
			this.groupBoxFileInfo = new System.Windows.Forms.GroupBox();
			this.panelDatabaseInfo = new System.Windows.Forms.Panel();
			this.labelSqlServer = new System.Windows.Forms.Label();
			this.labelPassphrase = new System.Windows.Forms.Label();
			this.textPassphrase = new System.Windows.Forms.TextBox();
			this.labelDatabase = new System.Windows.Forms.Label();
			this.labelRevisions = new System.Windows.Forms.Label();
			this.gridRevisions = new EvteRio.Windows.iGridLib.iGrid();
			this.labelDatabaseName = new System.Windows.Forms.Label();
			this.labelSqlServerName = new System.Windows.Forms.Label();
			this.groupBoxFileInfo.SuspendLayout();
			this.panelDatabaseInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridRevisionsCol0CellStyle
			// 
			this.gridRevisionsCol0CellStyle.ImageAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleCenter;
			this.gridRevisionsCol0CellStyle.SingleClickEdit = EvteRio.Windows.iGridLib.iGBool.True;
			this.gridRevisionsCol0CellStyle.Type = EvteRio.Windows.iGridLib.iGCellType.Check;
			this.gridRevisionsCol0CellStyle.ValueType = typeof(bool);
			// 
			// gridRevisionsCol1CellStyle
			// 
			this.gridRevisionsCol1CellStyle.ReadOnly = EvteRio.Windows.iGridLib.iGBool.True;
			this.gridRevisionsCol1CellStyle.ValueType = typeof(System.DateTime);
			// 
			// gridRevisionsCol2CellStyle
			// 
			this.gridRevisionsCol2CellStyle.ReadOnly = EvteRio.Windows.iGridLib.iGBool.True;
			// 
			// gridRevisionsCol3CellStyle
			// 
			this.gridRevisionsCol3CellStyle.TextAlign = EvteRio.Windows.iGridLib.iGContentAlignment.MiddleRight;
			// 
			// labelRestoreFile
			// 
			this.labelRestoreFile.AutoSize = true;
			this.labelRestoreFile.Location = new System.Drawing.Point(0, 4);
			this.labelRestoreFile.Name = "labelRestoreFile";
			this.labelRestoreFile.Size = new System.Drawing.Size(157, 13);
			this.labelRestoreFile.TabIndex = 0;
			this.labelRestoreFile.Text = "SQL Cloud Backup file (source):";
			// 
			// textFilePath
			// 
			this.textFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textFilePath.BackColor = System.Drawing.SystemColors.Window;
			this.textFilePath.Location = new System.Drawing.Point(0, 20);
			this.textFilePath.Name = "textFilePath";
			this.textFilePath.ReadOnly = true;
			this.textFilePath.Size = new System.Drawing.Size(572, 21);
			this.textFilePath.TabIndex = 1;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBrowse.Location = new System.Drawing.Point(578, 19);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(27, 23);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "...";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			// 
			// groupBoxFileInfo
			// 
			this.groupBoxFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxFileInfo.Controls.Add(this.panelDatabaseInfo);
			this.groupBoxFileInfo.Location = new System.Drawing.Point(0, 47);
			this.groupBoxFileInfo.Name = "groupBoxFileInfo";
			this.groupBoxFileInfo.Size = new System.Drawing.Size(605, 203);
			this.groupBoxFileInfo.TabIndex = 5;
			this.groupBoxFileInfo.TabStop = false;
			this.groupBoxFileInfo.Text = "File Info";
			// 
			// panelDatabaseInfo
			// 
			this.panelDatabaseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panelDatabaseInfo.Controls.Add(this.labelSqlServer);
			this.panelDatabaseInfo.Controls.Add(this.labelPassphrase);
			this.panelDatabaseInfo.Controls.Add(this.textPassphrase);
			this.panelDatabaseInfo.Controls.Add(this.labelDatabase);
			this.panelDatabaseInfo.Controls.Add(this.labelRevisions);
			this.panelDatabaseInfo.Controls.Add(this.gridRevisions);
			this.panelDatabaseInfo.Controls.Add(this.labelDatabaseName);
			this.panelDatabaseInfo.Controls.Add(this.labelSqlServerName);
			this.panelDatabaseInfo.Location = new System.Drawing.Point(6, 20);
			this.panelDatabaseInfo.Name = "panelDatabaseInfo";
			this.panelDatabaseInfo.Size = new System.Drawing.Size(593, 177);
			this.panelDatabaseInfo.TabIndex = 4;
			// 
			// labelSqlServer
			// 
			this.labelSqlServer.AutoSize = true;
			this.labelSqlServer.Location = new System.Drawing.Point(3, 0);
			this.labelSqlServer.Name = "labelSqlServer";
			this.labelSqlServer.Size = new System.Drawing.Size(43, 13);
			this.labelSqlServer.TabIndex = 5;
			this.labelSqlServer.Text = "Server:";
			// 
			// labelPassphrase
			// 
			this.labelPassphrase.AutoSize = true;
			this.labelPassphrase.Location = new System.Drawing.Point(3, 50);
			this.labelPassphrase.Name = "labelPassphrase";
			this.labelPassphrase.Size = new System.Drawing.Size(66, 13);
			this.labelPassphrase.TabIndex = 9;
			this.labelPassphrase.Text = "&Passphrase:";
			// 
			// textPassphrase
			// 
			this.textPassphrase.Enabled = false;
			this.textPassphrase.Location = new System.Drawing.Point(75, 47);
			this.textPassphrase.Name = "textPassphrase";
			this.textPassphrase.Size = new System.Drawing.Size(155, 21);
			this.textPassphrase.TabIndex = 10;
			// 
			// labelDatabase
			// 
			this.labelDatabase.AutoSize = true;
			this.labelDatabase.Location = new System.Drawing.Point(3, 25);
			this.labelDatabase.Name = "labelDatabase";
			this.labelDatabase.Size = new System.Drawing.Size(57, 13);
			this.labelDatabase.TabIndex = 7;
			this.labelDatabase.Text = "Database:";
			// 
			// labelRevisions
			// 
			this.labelRevisions.AutoSize = true;
			this.labelRevisions.Location = new System.Drawing.Point(240, 0);
			this.labelRevisions.Name = "labelRevisions";
			this.labelRevisions.Size = new System.Drawing.Size(56, 13);
			this.labelRevisions.TabIndex = 11;
			this.labelRevisions.Text = "&Revisions:";
			// 
			// gridRevisions
			// 
			this.gridRevisions.BeginUpdate();
			this.gridRevisions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gridRevisions.AutoResizeCols = true;
			this.gridRevisions.BorderStyle = EvteRio.Windows.iGridLib.iGBorderStyle.Standard;
			colPatternCheck.AllowMoving = false;
			colPatternCheck.AllowSizing = false;
			colPatternCheck.CellStyle = this.gridRevisionsCol0CellStyle;
			colPatternCheck.ColHdrStyle = this.gridRevisionsCol0ColHdrStyle;
			colPatternCheck.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
			colPatternCheck.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
			colPatternCheck.Width = 20;
			colPatternDate.CellStyle = this.gridRevisionsCol1CellStyle;
			colPatternDate.ColHdrStyle = this.gridRevisionsCol1ColHdrStyle;
			colPatternDate.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
			colPatternDate.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
			colPatternDate.Text = "Date";
			colPatternDate.Width = 130;
			colPatternBackupType.CellStyle = this.gridRevisionsCol2CellStyle;
			colPatternBackupType.ColHdrStyle = this.gridRevisionsCol2ColHdrStyle;
			colPatternBackupType.Key = "BackupType";
			colPatternBackupType.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
			colPatternBackupType.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
			colPatternBackupType.Text = "Backup Type";
			colPatternBackupType.Width = 101;
			colPatternSize.CellStyle = this.gridRevisionsCol3CellStyle;
			colPatternSize.ColHdrStyle = this.gridRevisionsCol3ColHdrStyle;
			colPatternSize.Key = "Size";
			colPatternSize.SortOrder = EvteRio.Windows.iGridLib.iGSortOrder.None;
			colPatternSize.SortType = EvteRio.Windows.iGridLib.iGSortType.None;
			colPatternSize.Text = "Uncompressed size";
			colPatternSize.Width = 95;
			this.gridRevisions.Cols.AddRange(new EvteRio.Windows.iGridLib.iGColPattern[] {
				colPatternCheck,
				colPatternDate,
				colPatternBackupType,
				colPatternSize});
			this.gridRevisions.Enabled = false;
			this.gridRevisions.GridLines.VerticalLastCol = new EvteRio.Windows.iGridLib.iGPenStyle(System.Drawing.SystemColors.ControlDark, 0, System.Drawing.Drawing2D.DashStyle.Solid);
			this.gridRevisions.Header.Appearance = EvteRio.Windows.iGridLib.iGControlPaintAppearance.StyleFlat;
			this.gridRevisions.Header.Height = 20;
			this.gridRevisions.Location = new System.Drawing.Point(242, 16);
			this.gridRevisions.Name = "gridRevisions";
			this.gridRevisions.Size = new System.Drawing.Size(348, 156);
			this.gridRevisions.TabIndex = 12;
			this.gridRevisions.EndUpdate();
			// 
			// labelDatabaseName
			// 
			this.labelDatabaseName.AutoEllipsis = true;
			this.labelDatabaseName.Location = new System.Drawing.Point(72, 25);
			this.labelDatabaseName.Name = "labelDatabaseName";
			this.labelDatabaseName.Size = new System.Drawing.Size(200, 13);
			this.labelDatabaseName.TabIndex = 8;
			this.labelDatabaseName.Text = "Database name";
			// 
			// labelSqlServerName
			// 
			this.labelSqlServerName.AutoEllipsis = true;
			this.labelSqlServerName.Location = new System.Drawing.Point(72, 0);
			this.labelSqlServerName.Name = "labelSqlServerName";
			this.labelSqlServerName.Size = new System.Drawing.Size(200, 13);
			this.labelSqlServerName.TabIndex = 6;
			this.labelSqlServerName.Text = "SQL Server name";
			// 
			// RestoreFileControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxFileInfo);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textFilePath);
			this.Controls.Add(this.labelRestoreFile);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "RestoreFileControl";
			this.Size = new System.Drawing.Size(605, 255);
			this.groupBoxFileInfo.ResumeLayout(false);
			this.panelDatabaseInfo.ResumeLayout(false);
			this.panelDatabaseInfo.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelRestoreFile;
		private System.Windows.Forms.TextBox textFilePath;
		private System.Windows.Forms.Button buttonBrowse;
		private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol0CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol0ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol1CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol1ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol2CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol2ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridRevisionsCol3CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridRevisionsCol3ColHdrStyle;
		private WaitingSplash waitingSplash;
		private System.Windows.Forms.GroupBox groupBoxFileInfo;
		private System.Windows.Forms.Panel panelDatabaseInfo;
		private System.Windows.Forms.Label labelSqlServer;
		private System.Windows.Forms.Label labelDatabaseName;
		private System.Windows.Forms.Label labelPassphrase;
		private System.Windows.Forms.Label labelSqlServerName;
		private System.Windows.Forms.TextBox textPassphrase;
		private System.Windows.Forms.Label labelDatabase;
		private System.Windows.Forms.Label labelRevisions;
		private EvteRio.Windows.iGridLib.iGrid gridRevisions;
	}
}
