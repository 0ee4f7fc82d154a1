/*
 * Shows the final wizard page: a summary of the notification settings held in the shared wizard
 * data, plus two check boxes whose changes are written straight back into that data. The owner
 * calls UpdateView to rebuild the summary text from the current notification settings, and the
 * check box handlers set the modify-notifications and run-full-backup flags.
 */
using System;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.Scheduler.PageView
{
	internal class LastPageView : UserControl
	{
		readonly ScheduleWizardData _Data;

		private System.Windows.Forms.Label labelNotificationsTitle;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.CheckBox checkModifyOptions;
		private System.Windows.Forms.Label labelRunNowTitle;
		private System.Windows.Forms.CheckBox checkRunNow;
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
			this.labelNotificationsTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.checkModifyOptions = new System.Windows.Forms.CheckBox();
			this.labelRunNowTitle = new System.Windows.Forms.Label();
			this.checkRunNow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// labelNotificationsTitle
			//
			this.labelNotificationsTitle.AutoSize = true;
			this.labelNotificationsTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelNotificationsTitle.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 )));
			this.labelNotificationsTitle.Location = new System.Drawing.Point( 0, 0 );
			this.labelNotificationsTitle.Name = "labelNotificationsTitle";
			this.labelNotificationsTitle.Padding = new System.Windows.Forms.Padding( 0, 5, 0, 6 );
			this.labelNotificationsTitle.Size = new System.Drawing.Size( 77, 24 );
			this.labelNotificationsTitle.TabIndex = 7;
			this.labelNotificationsTitle.Text = "Notifications";
			//
			// labelDescription
			//
			this.labelDescription.AutoSize = true;
			this.labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDescription.Location = new System.Drawing.Point( 0, 24 );
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Padding = new System.Windows.Forms.Padding( 0, 0, 0, 7 );
			this.labelDescription.Size = new System.Drawing.Size( 162, 20 );
			this.labelDescription.TabIndex = 6;
			this.labelDescription.Text = "Notifications are not configured.";
			//
			// checkModifyOptions
			//
			this.checkModifyOptions.AutoSize = true;
			this.checkModifyOptions.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkModifyOptions.Location = new System.Drawing.Point( 0, 44 );
			this.checkModifyOptions.Name = "checkModifyOptions";
			this.checkModifyOptions.Padding = new System.Windows.Forms.Padding( 3, 0, 0, 0 );
			this.checkModifyOptions.Size = new System.Drawing.Size( 476, 17 );
			this.checkModifyOptions.TabIndex = 5;
			this.checkModifyOptions.Text = "Open notification options when complete";
			this.checkModifyOptions.UseVisualStyleBackColor = true;
			//
			// labelRunNowTitle
			//
			this.labelRunNowTitle.AutoSize = true;
			this.labelRunNowTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelRunNowTitle.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 )));
			this.labelRunNowTitle.Location = new System.Drawing.Point( 0, 61 );
			this.labelRunNowTitle.Name = "labelRunNowTitle";
			this.labelRunNowTitle.Padding = new System.Windows.Forms.Padding( 0, 15, 0, 5 );
			this.labelRunNowTitle.Size = new System.Drawing.Size( 102, 33 );
			this.labelRunNowTitle.TabIndex = 9;
			this.labelRunNowTitle.Text = "Run backup now ";
			//
			// checkRunNow
			//
			this.checkRunNow.AutoSize = true;
			this.checkRunNow.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkRunNow.Location = new System.Drawing.Point( 0, 94 );
			this.checkRunNow.Name = "checkRunNow";
			this.checkRunNow.Padding = new System.Windows.Forms.Padding( 3, 0, 0, 0 );
			this.checkRunNow.Size = new System.Drawing.Size( 476, 17 );
			this.checkRunNow.TabIndex = 8;
			this.checkRunNow.Text = "Create full database backups of all databases included to this schedule";
			this.checkRunNow.UseVisualStyleBackColor = true;
			//
			// LastPageView
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add( this.checkRunNow );
			this.Controls.Add( this.labelRunNowTitle );
			this.Controls.Add( this.checkModifyOptions );
			this.Controls.Add( this.labelDescription );
			this.Controls.Add( this.labelNotificationsTitle );
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 )));
			this.Name = "LastPageView";
			this.Size = new System.Drawing.Size( 476, 175 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		public LastPageView( ScheduleWizardData data )
		{
			InitializeComponent();
			LinkHandlers();

			_Data			= data;
		}

		public void	UpdateView()
		{
			var notifications   = _Data.Notifications;

			checkModifyOptions.Text	= "Open notification options when complete";

			// With no notification settings or a zero status, the page keeps the plain
			// not-configured message and skips the details.
			if( ( notifications == null )||( notifications.Status == 0 ))
			{
				labelDescription.Text	= "Notifications are not configured.";
				return;
			}

			var text		= "Notifications are configured as below:\r\n";

			if( notifications.SendSummaryReports )
			{
				// The summary schedule is parsed from its stored XML only to name its days;
				// recipients are joined with commas, so two addresses read as a, b.
				var schedule	= SharedLocalBLL.DAL.ScheduleTime.LoadFromXml( notifications.SummaryReportsScheduleXml );

				text			+= String.Format( "    Send Summary Reports every {0} to {1}\r\n", SharedLocalBLL.Utils.DayOfWeekUtils.GetDaysPeriodText( schedule.DaysOfWeek ),
																						   String.Join( ", ", notifications.GetSummaryReportRecipientList().ToArray()));
			}

			if( notifications.SendErrorReports )
			{
				text			+= String.Format( "    Send error notifications to {0}\r\n", String.Join( ", ", notifications.GetErrorReportRecipientList().ToArray()));
			}

			// This last line has no trailing line break, and any delivery mode other than own
			// server shows the hosted notification server.
			text				+= notifications.EmailSettings.DeliveryMode == AgentBLL.Services.Notifications.Email.SmtpClient.EMailDeliveryMode.UseOwnSmtpServer?
										"    Use own SMTP server":
										"    Use SQL Cloud Backup notification server";

			labelDescription.Text	= text;
		}


		void	LinkHandlers()
		{
		    checkModifyOptions.CheckedChanged += ( sender, e ) => _Data.ModifyNotificationSettings = ( sender as CheckBox ).Checked;
		    checkRunNow.CheckedChanged += ( sender, e ) => _Data.RunFullBackupNow	= checkRunNow.Checked;
		}
	}
}
