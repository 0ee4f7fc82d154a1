/*
 * Wizard page where the user chooses whether a SQL script runs before each scheduled backup and
 * edits that script. UpdateView copies the enable flag and script from the shared wizard data into
 * the controls, and the linked handlers push later edits back, so the data follows the radio
 * buttons and text box.
 */
using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	internal class RunScriptPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private System.Windows.Forms.TextBox textPreBackupScript;
		private System.Windows.Forms.RadioButton radioDisable;
		private System.Windows.Forms.RadioButton radioEnable;
		private UserControls.General.InfoIcon infoIcon;
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.textPreBackupScript = new System.Windows.Forms.TextBox();
			this.radioDisable = new System.Windows.Forms.RadioButton();
			this.radioEnable = new System.Windows.Forms.RadioButton();
			this.infoIcon = new UserControls.General.InfoIcon();
			this.SuspendLayout();
			//
			// textPreBackupScript
			//
			this.textPreBackupScript.AcceptsReturn = true;
			this.textPreBackupScript.Anchor = ( (System.Windows.Forms.AnchorStyles)(((( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
				| System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right )));
			this.textPreBackupScript.Enabled = false;
			this.textPreBackupScript.Location = new System.Drawing.Point( 24, 46 );
			this.textPreBackupScript.Multiline = true;
			this.textPreBackupScript.Name = "textPreBackupScript";
			this.textPreBackupScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textPreBackupScript.Size = new System.Drawing.Size( 438, 216 );
			this.textPreBackupScript.TabIndex = 1;
			//
			// radioDisable
			//
			this.radioDisable.AutoSize = true;
			this.radioDisable.Checked = true;
			this.radioDisable.Location = new System.Drawing.Point( 3, 0 );
			this.radioDisable.Name = "radioDisable";
			this.radioDisable.Size = new System.Drawing.Size( 151, 17 );
			this.radioDisable.TabIndex = 2;
			this.radioDisable.TabStop = true;
			this.radioDisable.Text = "Do not execute SQL Script";
			this.radioDisable.UseVisualStyleBackColor = true;
			//
			// radioEnable
			//
			this.radioEnable.AutoSize = true;
			this.radioEnable.Location = new System.Drawing.Point( 3, 23 );
			this.radioEnable.Name = "radioEnabled";
			this.radioEnable.Size = new System.Drawing.Size( 252, 17 );
			this.radioEnable.TabIndex = 5;
			this.radioEnable.Text = "Execute the following SQL Script before backup";
			this.radioEnable.UseVisualStyleBackColor = true;
			//
			// infoIcon
			//
			this.infoIcon.BackColor = System.Drawing.Color.Transparent;
			this.infoIcon.Location = new System.Drawing.Point( 254, 24 );
			this.infoIcon.Name = "infoIcon";
			this.infoIcon.Size = new System.Drawing.Size( 19, 19 );
			this.infoIcon.TabIndex = 6;
			//
			// RunScriptPageView
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add( this.infoIcon );
			this.Controls.Add( this.radioEnable );
			this.Controls.Add( this.radioDisable );
			this.Controls.Add( this.textPreBackupScript );
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 )));
			this.Name = "RunScriptPageView";
			this.Size = new System.Drawing.Size( 470, 306 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		public RunScriptPageView( ScheduleWizardData data )
		{
			InitializeComponent();

			//--------------------------------
			// Set control tooltips
			//
			infoIcon.SetTooltip(
				"The script executed each time the scheduled backup is started.\r\n"+
				"When the backup task is started, script is executed once with credentials used for backup;\r\n"+
				"database backup started immediately after script is done, regardless result.");

			_Data			= data;
			LinkHandlers();
		}


		public void	UpdateView()
		{
			// Setting Checked raises CheckedChanged, whose handler enables or disables the text
			// box and writes the same flag back to the data.
			if( _Data.PreBackupScriptEnabled )
			{
				radioEnable.Checked		= true;
			}
			else
			{
				radioDisable.Checked	= true;
			}

			//-------------------------
			// Display data
			//

			if( !String.IsNullOrEmpty( _Data.PreBackupScript ))
			{
				// Line endings are normalised to CRLF for the multiline box, and CRLF is collapsed
				// first, so both a\r\nb and a\nb become a\r\nb without a doubled carriage return.
				textPreBackupScript.Text	= _Data.PreBackupScript.Replace( "\r\n", "\n" ).Replace( "\n", "\r\n" );
			}
		}


		void	LinkHandlers()
		{
			// The stored script is trimmed of surrounding whitespace on every edit, including the
			// Text assignment made by UpdateView.
			textPreBackupScript.TextChanged		+= ( s, e ) => _Data.PreBackupScript = (s as TextBox).Text.Trim();
			radioDisable.CheckedChanged			+= radioMode_CheckedChanged;
			radioEnable.CheckedChanged			+= radioMode_CheckedChanged;
		}

		void	radioMode_CheckedChanged( object sender, EventArgs e )
		{
			textPreBackupScript.Enabled			= _Data.PreBackupScriptEnabled = radioEnable.Checked;
		}
	}
}
