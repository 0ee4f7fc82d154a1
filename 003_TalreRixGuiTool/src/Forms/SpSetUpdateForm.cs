/*
 * Runs a small wizard dialog that installs or updates a set of stored procedures on one SQL
 * Server. The constructor picks install or update from the server item's reported error types. The
 * user ticks the check box and presses OK, which opens a connection on a background thread and
 * runs SpSetInstaller. The worker stores any exception in a shared field, then marshals back to
 * the UI thread to set the Done step, whose setter shows the result. Closing the form mid-run
 * aborts the worker and leaves the dialog open on the failure page.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.GuiTool.UserControls;
using TalreRix.GuiTool.Utils;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Forms
{
	public class SpSetUpdateForm : Form
	{
		private Thread _Thread;
		private SqlServerItem _Instance;
		private WaitingSplash _WaitingSplash;
		/// <summary>
		/// Written by the worker thread or by the closing handler. Read by the title, description
		/// and step logic to choose success or failure text; null means success.
		/// </summary>
		private Exception _Exception;
		private SpSetVersion ConsoleVersion;

		// ----------

		private enum WizardStep
		{
			WaitToStart,
			Executing,
			Done
		}

		private WizardStep _Step;
		/// <summary>
		/// Unlike writing _Step, setting Step also refreshes the buttons, panels and header, so it
		/// has to run on the UI thread.
		/// </summary>
		private WizardStep Step
		{
			get { return _Step;  }
			set
			{
				_Step = value;

				buttonOK.Enabled = (_Step != WizardStep.Executing);

				panelStart.Visible = (_Step == WizardStep.WaitToStart);
				labelDescription.Visible = (_Step != WizardStep.WaitToStart);

				this.wizardHeader.SetText(GetTitle(), GetDescription());

				switch (_Step)
				{
					case WizardStep.WaitToStart:
						buttonOK.Text = "&Next";
						break;
					case WizardStep.Executing:
						labelDescription.Visible = false;
						break;
					case WizardStep.Done:
						labelDescription.Visible = true;
						if (_Exception == null)
							labelDescription.Text = "Click Finish to close the wizard";
						else
							labelDescription.Text = "The error occurred: " + "\r\n" + "\r\n" + _Exception.Message;
						buttonOK.Text = "Close";
						// Done hides the waiting splash and disables Cancel, leaving only the
						// Close button. On failure the exception message is shown in
						// labelDescription.
						_WaitingSplash.Deactivate();
						buttonCancel.Enabled = false;
						break;
					default:
						break;
				}
			}
		}

		// ----------

		private string GetTitle()
		{
			switch (_Step)
			{
				case WizardStep.WaitToStart:
					return "Configure SQL Cloud Backup stored procedures";
				case WizardStep.Executing:
					return "In progress...";
				case WizardStep.Done:
					if (_Exception == null)
						return "Success";
					return "Failed";
				default:
					throw new NotSupportedException(_Step.ToString());
			}
		}

		/// <summary>
		/// Text depends on both the step and the installation type. For example, Done with no
		/// exception and Install gives "successfully installed", while either update type reads
		/// "successfully updated".
		/// </summary>
		private string GetDescription()
		{
			switch (_Step)
			{
				case WizardStep.WaitToStart:
					if (_InstallationType == SpSetInstallationType.Install)
						return "Install SQL Cloud Backup stored procedures";
					return "Update SQL Cloud Backup stored procedures";
				case WizardStep.Executing:
					if (_InstallationType == SpSetInstallationType.Install)
						return "The program installs stored procedures";
					return "The program updates stored procedures";
				case WizardStep.Done:
					if (_Exception == null)
					{
						if (_InstallationType == SpSetInstallationType.Install)
							return "SQL Cloud Backup stored procedures successfully installed";
						return "SQL Cloud Backup stored procedures successfully updated";
					}
					if (_InstallationType == SpSetInstallationType.Install)
						return "SQL Cloud Backup stored procedures were not installed";
					return "SQL Cloud Backup stored procedures were not updated";
				default:
					throw new NotSupportedException(_Step.ToString());
			}
		}

		// ----------

		public SpSetUpdateForm(SqlServerItem instance, SpSetVersion consoleVersion)
		{
			_Instance = instance;
			ConsoleVersion = consoleVersion;

			// NeedInstallSpSet is tested first, so a server reporting it together with
			// SuggestUpdateSpSet is treated as Install. With none of the three types, the
			// installed set is taken as current and a re-update is offered.
			if (_Instance.HasErrorType(AgentConnectionMsgType.NeedInstallSpSet))
				_InstallationType = SpSetInstallationType.Install;

			else if (_Instance.HasErrorType(AgentConnectionMsgType.NeedUpdateSpSet) ||
				_Instance.HasErrorType(AgentConnectionMsgType.SuggestUpdateSpSet))
				_InstallationType = SpSetInstallationType.UpdateObsoleteSpSet;

			else
				_InstallationType = SpSetInstallationType.UpdateCurrentSpSet;

			// The container is created before InitializeComponent because the splash is
			// constructed with it and Dispose releases it.
			components = new System.ComponentModel.Container();
			InitializeComponent();

			this.Text = "SQL Cloud Backup stored procedures";
			this.wizardHeader.SetText("Configure SQL Cloud Backup stored procedures", "Install or update SQL Cloud Backup stored procedures");
			_WaitingSplash = new WaitingSplash(components);
			_WaitingSplash.SetDisabledControls(new Control[] {this.buttonOK});

			this.labelStartDesc.Text = "SQL Cloud Backup console uses SQL Server stored procedures to connect to SQL Cloud Backup agent installed on the managed server. These procedures can be easily removed later when you unregister the SQL Server in the SQL Cloud Backup console.";

			if (_InstallationType == SpSetInstallationType.UpdateCurrentSpSet)
				this.labelStartDesc.Text += "\r\n\r\nThe most recent version of the SQL Cloud Backup stored procedures are installed on the specified SQL Server. Do you want to update the stored procedures?";
			else if (_InstallationType == SpSetInstallationType.UpdateObsoleteSpSet)
				this.labelStartDesc.Text += "\r\n\r\nPlease note that if you selected \"Update stored procedures\" below, you may need to update other SQL Cloud Backup consoles used to manage the specified server.";

			if (_InstallationType == SpSetInstallationType.Install)
				this.checkInstall.Text = "Install SQL Cloud Backup stored procedures on the SQL Server";
			else
				this.checkInstall.Text = "Update stored procedures on the specified SQL Server";

			// Assigning the backing field skips the Step setter, so the designer's initial button
			// text and enabled states remain as set in InitializeComponent.
			_Step = WizardStep.WaitToStart;

			LinkHandlers();
		}

		// ----------

		private void LinkHandlers()
		{
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.FormClosing += new FormClosingEventHandler(SpSetUpdateForm_FormClosing);
			this.checkInstall.CheckedChanged += new EventHandler(checkInstall_CheckedChanged);
		}

		// ----------

		private enum SpSetInstallationType
		{
			Install,
			UpdateObsoleteSpSet,
			UpdateCurrentSpSet
		}

		private readonly SpSetInstallationType _InstallationType;

		// ----------

		private void checkInstall_CheckedChanged(object sender, EventArgs e)
		{
			if (_Step != WizardStep.WaitToStart)
				return;
			// OK starts disabled in the designer, so in WaitToStart ticking the box is the only
			// way to enable it. After that step the box no longer affects the button.
			this.buttonOK.Enabled = ((CheckBox) sender).Checked;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			switch (_Step)
			{
				case WizardStep.WaitToStart:
					StartUpdateSpSet();
					break;

				case WizardStep.Done:
					DialogResult = DialogResult.OK;
					Close();
					break;

				// OK is not expected to be clicked while work runs; such a click throws.
				case WizardStep.Executing:
				default:
					throw new NotSupportedException(_Step.ToString());
			}
		}

		// ----------

		private void StartUpdateSpSet()
		{
			// Writing the field directly means the Step setter's header and button updates do not
			// run when work starts; only the splash is shown.
			_Step = WizardStep.Executing;
			_WaitingSplash.Activate(this, "Please wait. Working.");

			_Thread = ThreadWorker.CreateBackgroundThread(delegate
			{
				try
				{
					// Cleared first so that a successful run leaves no exception behind.
					_Exception = null;

					string connectionString = _Instance.SqlServerInfo.GetConnectionString();
					// The using block disposes the connection even when the installer throws; the
					// exception is then caught below.
					using (SqlConnection sqlConnection = new SqlConnection(connectionString))
					{
						sqlConnection.Open();
						SpSetInstaller spSetInstaller = new SpSetInstaller(sqlConnection);
						spSetInstaller.InstallStoredProcedures();
					}
				}
				catch (Exception ex)
				{
					_Exception = ex;
				}

				// Runs after both success and failure, moving to Done on the UI thread because the
				// setter touches controls.
				ThreadGuiWorker.Invoke(this, delegate
				{
					Step = WizardStep.Done;
				});
			});

			_Thread.Start();
		}

		// ----------

		private void SpSetUpdateForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close during execution is intercepted; in other steps, including Cancel at
			// WaitToStart, the form closes normally.
			if (_Step != WizardStep.Executing)
				return;

			if (_Thread != null)
				_Thread.Abort();

			_WaitingSplash.Deactivate();

			_Exception = new Exception("Обновление набора процедур было прервано");
			Step = WizardStep.Done;
			e.Cancel = true;
		}

		// ----------

		private Button buttonCancel;
		private Button buttonOK;
		private GroupBox bevelBottom;
		private Label labelDescription;
		private WizardHeaderControl wizardHeader;
		private Panel panelStart;
		private Label labelStartDesc;
		private CheckBox checkInstall;
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
			this.bevelBottom = new GroupBox();
			this.labelDescription = new Label();
			this.panelStart = new Panel();
			this.labelStartDesc = new Label();
			this.checkInstall = new CheckBox();
			this.wizardHeader = new WizardHeaderControl();
			this.panelStart.SuspendLayout();
			this.SuspendLayout();

			// buttonCancel
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(368, 298);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 19;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;

			// buttonOK
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new Point(287, 298);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 18;
			this.buttonOK.Text = "Execute";
			this.buttonOK.UseVisualStyleBackColor = true;

			// bevelBottom
			this.bevelBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.bevelBottom.Location = new Point(-27, 283);
			this.bevelBottom.Name = "bevelBottom";
			this.bevelBottom.Size = new Size(600, 5);
			this.bevelBottom.TabIndex = 17;
			this.bevelBottom.TabStop = false;

			// labelDescription
			this.labelDescription.Location = new Point(12, 84);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new Size(431, 129);
			this.labelDescription.TabIndex = 20;
			this.labelDescription.Text = "<Вам предлагается обновить набор хранимых процедур...>";

			// panelStart
			this.panelStart.Controls.Add(this.checkInstall);
			this.panelStart.Controls.Add(this.labelStartDesc);
			this.panelStart.Location = new Point(0, 84);
			this.panelStart.Name = "panelStart";
			this.panelStart.Size = new Size(455, 193);
			this.panelStart.TabIndex = 22;

			// labelStartDesc
			this.labelStartDesc.Location = new Point(12, 0);
			this.labelStartDesc.Name = "labelStartDesc";
			this.labelStartDesc.Size = new Size(431, 92);
			this.labelStartDesc.TabIndex = 21;
			this.labelStartDesc.Text = "<Вам предлагается обновить набор хранимых процедур...>";

			// checkInstall
			this.checkInstall.AutoSize = true;
			this.checkInstall.Location = new Point(15, 154);
			this.checkInstall.Name = "checkInstall";
			this.checkInstall.Size = new Size(342, 17);
			this.checkInstall.TabIndex = 22;
			this.checkInstall.Text = "<Install SQL Cloud Backup stored procedures on the SQL Server>";
			this.checkInstall.UseVisualStyleBackColor = true;

			// wizardHeader
			this.wizardHeader.BackColor = SystemColors.Window;
			this.wizardHeader.Description = "Description";
			this.wizardHeader.DescriptionLocation = new Point(45, 25);
			this.wizardHeader.Dock = DockStyle.Top;
			this.wizardHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.wizardHeader.Location = new Point(0, 0);
			this.wizardHeader.MinimumSize = new Size(0, 60);
			this.wizardHeader.Name = "wizardHeader";
			this.wizardHeader.Size = new Size(455, 65);
			this.wizardHeader.TabIndex = 21;
			this.wizardHeader.TabStop = false;
			this.wizardHeader.Title = "Title";
			this.wizardHeader.TitleFont = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
			this.wizardHeader.TitleLocation = new Point(30, 10);

			// SpSetUpdateForm
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(455, 333);
			this.Controls.Add(this.panelStart);
			this.Controls.Add(this.wizardHeader);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.bevelBottom);
			this.Controls.Add(this.labelDescription);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SpSetUpdateForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "<Title>";
			this.panelStart.ResumeLayout(false);
			this.panelStart.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
