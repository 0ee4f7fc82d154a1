/*
 * Edits the advanced restore settings on an IRestoreOptionsData object: replication, restricted
 * access, recovery mode and standby file. The constructor links the handlers first and then loads
 * the stored values into the controls, so every later change writes straight back to
 * RestoringSettings. The standby file row is enabled only while the standby mode is selected.
 */
namespace TalreRix.GuiTool.Wizards.Views
{
	using System;
	using System.Windows.Forms;
	using Local = TalreRix.SharedLocalBLL;

	internal class AdvandedRestoreOptionsView: UserControl
	{
		private readonly IRestoreOptionsData _Data;

		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button buttonStandbyFile;
		private System.Windows.Forms.TextBox textStandbyFile;
		private System.Windows.Forms.Label labelStandByFile;
		private System.Windows.Forms.Label lableRecoveryMode;
		private System.Windows.Forms.RadioButton radioNoRecovery;
		private System.Windows.Forms.RadioButton radioStandBy;
		private System.Windows.Forms.RadioButton radioRecovery;
		private System.Windows.Forms.CheckBox checkRestrictedUser;
		private System.Windows.Forms.CheckBox checkKeepReplication;
		private EvteRio.Windows.iGridLib.iGCellStyle gridFilesCol3CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridFilesCol2ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridFilesCol2CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridFilesCol1ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridFilesCol1CellStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridFilesCol0ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGColHdrStyle gridFilesCol3ColHdrStyle;
		private EvteRio.Windows.iGridLib.iGCellStyle gridFilesCol0CellStyle;

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonStandbyFile = new System.Windows.Forms.Button();
			this.textStandbyFile = new System.Windows.Forms.TextBox();
			this.labelStandByFile = new System.Windows.Forms.Label();
			this.lableRecoveryMode = new System.Windows.Forms.Label();
			this.radioNoRecovery = new System.Windows.Forms.RadioButton();
			this.radioStandBy = new System.Windows.Forms.RadioButton();
			this.radioRecovery = new System.Windows.Forms.RadioButton();
			this.checkRestrictedUser = new System.Windows.Forms.CheckBox();
			this.checkKeepReplication = new System.Windows.Forms.CheckBox();
			this.gridFilesCol3CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridFilesCol2ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridFilesCol2CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridFilesCol1ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridFilesCol1CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.gridFilesCol0ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridFilesCol3ColHdrStyle = new EvteRio.Windows.iGridLib.iGColHdrStyle(true);
			this.gridFilesCol0CellStyle = new EvteRio.Windows.iGridLib.iGCellStyle(true);
			this.SuspendLayout();
			// 
			// buttonStandbyFile
			// 
			this.buttonStandbyFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStandbyFile.Enabled = false;
			this.buttonStandbyFile.Location = new System.Drawing.Point(446, 143);
			this.buttonStandbyFile.Name = "buttonStandbyFile";
			this.buttonStandbyFile.Size = new System.Drawing.Size(27, 23);
			this.buttonStandbyFile.TabIndex = 17;
			this.buttonStandbyFile.Text = "...";
			this.buttonStandbyFile.UseVisualStyleBackColor = true;
			// 
			// textStandbyFile
			// 
			this.textStandbyFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textStandbyFile.BackColor = System.Drawing.SystemColors.Window;
			this.textStandbyFile.Enabled = false;
			this.textStandbyFile.Location = new System.Drawing.Point(95, 145);
			this.textStandbyFile.Name = "textStandbyFile";
			this.textStandbyFile.ReadOnly = true;
			this.textStandbyFile.Size = new System.Drawing.Size(345, 20);
			this.textStandbyFile.TabIndex = 16;
			// 
			// labelStandByFile
			// 
			this.labelStandByFile.AutoSize = true;
			this.labelStandByFile.Enabled = false;
			this.labelStandByFile.Location = new System.Drawing.Point(21, 148);
			this.labelStandByFile.Name = "labelStandByFile";
			this.labelStandByFile.Size = new System.Drawing.Size(65, 13);
			this.labelStandByFile.TabIndex = 15;
			this.labelStandByFile.Text = "S&tandby file:";
			// 
			// lableRecoveryMode
			// 
			this.lableRecoveryMode.AutoSize = true;
			this.lableRecoveryMode.Location = new System.Drawing.Point(1, 56);
			this.lableRecoveryMode.Name = "lableRecoveryMode";
			this.lableRecoveryMode.Size = new System.Drawing.Size(85, 13);
			this.lableRecoveryMode.TabIndex = 11;
			this.lableRecoveryMode.Text = "Recovery mode:";
			// 
			// radioNoRecovery
			// 
			this.radioNoRecovery.AutoSize = true;
			this.radioNoRecovery.Location = new System.Drawing.Point(5, 99);
			this.radioNoRecovery.Name = "radioNoRecovery";
			this.radioNoRecovery.Size = new System.Drawing.Size(312, 17);
			this.radioNoRecovery.TabIndex = 13;
			this.radioNoRecovery.Text = "Leave the database non-operational (WITH NORECOVERY)";
			this.radioNoRecovery.UseVisualStyleBackColor = true;
			// 
			// radioStandBy
			// 
			this.radioStandBy.AutoSize = true;
			this.radioStandBy.Location = new System.Drawing.Point(5, 122);
			this.radioStandBy.Name = "radioStandBy";
			this.radioStandBy.Size = new System.Drawing.Size(298, 17);
			this.radioStandBy.TabIndex = 14;
			this.radioStandBy.Text = "Leave the database in read-only mode (WITH STANDBY)";
			this.radioStandBy.UseVisualStyleBackColor = true;
			// 
			// radioRecovery
			// 
			this.radioRecovery.AutoSize = true;
			this.radioRecovery.Checked = true;
			this.radioRecovery.Location = new System.Drawing.Point(5, 76);
			this.radioRecovery.Name = "radioRecovery";
			this.radioRecovery.Size = new System.Drawing.Size(281, 17);
			this.radioRecovery.TabIndex = 12;
			this.radioRecovery.TabStop = true;
			this.radioRecovery.Text = "Leave the database ready to use (WITH RECOVERY)";
			this.radioRecovery.UseVisualStyleBackColor = true;
			// 
			// checkRestrictedUser
			// 
			this.checkRestrictedUser.AutoSize = true;
			this.checkRestrictedUser.Location = new System.Drawing.Point(5, 26);
			this.checkRestrictedUser.Name = "checkRestrictedUser";
			this.checkRestrictedUser.Size = new System.Drawing.Size(363, 17);
			this.checkRestrictedUser.TabIndex = 10;
			this.checkRestrictedUser.Text = "Restri&ct access to the restored database (WITH RESTRICTED_USER)";
			this.checkRestrictedUser.UseVisualStyleBackColor = true;
			// 
			// checkKeepReplication
			// 
			this.checkKeepReplication.AutoSize = true;
			this.checkKeepReplication.Location = new System.Drawing.Point(5, 3);
			this.checkKeepReplication.Name = "checkKeepReplication";
			this.checkKeepReplication.Size = new System.Drawing.Size(322, 17);
			this.checkKeepReplication.TabIndex = 9;
			this.checkKeepReplication.Text = "&Preserve the replication settings (WITH KEEP_REPLICATION)";
			this.checkKeepReplication.UseVisualStyleBackColor = true;
			// 
			// gridFilesCol3CellStyle
			// 
			this.gridFilesCol3CellStyle.Selectable = ((EvteRio.Windows.iGridLib.iGBool)(1));
			this.gridFilesCol3CellStyle.SingleClickEdit = ((EvteRio.Windows.iGridLib.iGBool)(0));
			this.gridFilesCol3CellStyle.TypeFlags = ((EvteRio.Windows.iGridLib.iGCellTypeFlags)(16));
			// 
			// gridFilesCol2CellStyle
			// 
			this.gridFilesCol2CellStyle.ReadOnly = ((EvteRio.Windows.iGridLib.iGBool)(0));
			// 
			// gridFilesCol1CellStyle
			// 
			this.gridFilesCol1CellStyle.ReadOnly = ((EvteRio.Windows.iGridLib.iGBool)(0));
			// 
			// gridFilesCol0CellStyle
			// 
			this.gridFilesCol0CellStyle.ReadOnly = ((EvteRio.Windows.iGridLib.iGBool)(0));
			// 
			// AdvandedRestoreOptionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonStandbyFile);
			this.Controls.Add(this.textStandbyFile);
			this.Controls.Add(this.labelStandByFile);
			this.Controls.Add(this.lableRecoveryMode);
			this.Controls.Add(this.radioNoRecovery);
			this.Controls.Add(this.radioStandBy);
			this.Controls.Add(this.radioRecovery);
			this.Controls.Add(this.checkRestrictedUser);
			this.Controls.Add(this.checkKeepReplication);
			this.Name = "AdvandedRestoreOptionsPage";
			this.Size = new System.Drawing.Size(479, 346);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public AdvandedRestoreOptionsView(IRestoreOptionsData data)
		{
			_Data = data;

			InitializeComponent();
			// Handlers must be attached before the values are loaded. Checking radioStandBy fires
			// the recovery handler, which enables the standby label, box and button that the
			// designer leaves disabled. Loaded values are written back unchanged.
			LinkHandlers();

			var settings = data.RestoringSettings;
			// Modes other than these three leave the designer default, radioRecovery, checked; the
			// standby file is shown only for WithStandby.
			switch (settings.RecoveryMode)
			{
			case Local.RestoreRecoveryType.WithRecovery:				
				radioRecovery.Checked = true;
				break;
			case Local.RestoreRecoveryType.WithNoRecovery:				
				radioNoRecovery.Checked = true;
				break;
			case Local.RestoreRecoveryType.WithStandby:				
				radioStandBy.Checked = true;
				textStandbyFile.Text = settings.StandbyFile;
				break;				
			}
			checkKeepReplication.Checked = settings.KeepReplication;
			checkRestrictedUser.Checked = settings.RestrictedUser;			
		}


		private void LinkHandlers()
		{
			checkKeepReplication.CheckedChanged += (sender, e) => { _Data.RestoringSettings.KeepReplication = checkKeepReplication.Checked; };
			checkRestrictedUser.CheckedChanged += (sender, e) => { _Data.RestoringSettings.RestrictedUser = checkRestrictedUser.Checked; };
			// The handler reads all three radios instead of the sender, so each of the
			// CheckedChanged events gives the same result; with no radio checked, the mode falls
			// back to WithRecovery.
			EventHandler recoveryHandler = (sender, e) =>
											{
												if (radioNoRecovery.Checked)
												{
													_Data.RestoringSettings.RecoveryMode = Local.RestoreRecoveryType.WithNoRecovery;
												}
												else if (radioRecovery.Checked)
												{
													_Data.RestoringSettings.RecoveryMode = Local.RestoreRecoveryType.WithRecovery;
												}
												else if (radioStandBy.Checked)
												{
													_Data.RestoringSettings.RecoveryMode = Local.RestoreRecoveryType.WithStandby;
												}
												else
												{
													_Data.RestoringSettings.RecoveryMode = Local.RestoreRecoveryType.WithRecovery;
												}
												// The chained assignment gives the label, text box
												// and browse button the same enabled state.
												labelStandByFile.Enabled = textStandbyFile.Enabled = buttonStandbyFile.Enabled = radioStandBy.Checked;
											};
			radioNoRecovery.CheckedChanged += recoveryHandler;
			radioRecovery.CheckedChanged += recoveryHandler;
			radioStandBy.CheckedChanged += recoveryHandler;
			buttonStandbyFile.Click += (sender, e) =>
										{
											var initialUndoName = textStandbyFile.Text.TrimEnd();
											if (initialUndoName.Length == 0)
											{
												var dbDir = _Data.RestoreHelper.GetDefaultBackupFolder(_Data.ConnectionSettings.GetSqlConnectionString("master"));
												if (!string.IsNullOrEmpty(dbDir))
												{
													initialUndoName = System.IO.Path.Combine(dbDir, "undo.bak");
												}
											}
											var undoFile = _Data.RestoreHelper.BrowseBakFileLocation(initialUndoName, "bak");
											// An empty result leaves the current path unchanged.
											if (!string.IsNullOrEmpty(undoFile))
											{
												textStandbyFile.Text = undoFile;
											}
										};
			// The read-only box is filled only by the browse button or the constructor, and each
			// change is copied into StandbyFile.
			textStandbyFile.TextChanged += (sender, e) => { _Data.RestoringSettings.StandbyFile = textStandbyFile.Text; };
		}
	}
}
