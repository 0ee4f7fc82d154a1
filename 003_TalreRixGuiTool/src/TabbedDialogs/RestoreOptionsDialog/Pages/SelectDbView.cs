/*
 * Lets the user pick the target SQL Server instance, database and credentials for a restore, and
 * mirrors each edit into the shared RestoreOptionsData. The constructor picks an agent, builds the
 * instance list from it and fills the selection control from the stored connection settings. Only
 * then does it wire the handlers and set the rename option's state. Later edits copy the control's
 * values back into ConnectionSettings, and both database-name changes and the rename checkbox
 * recompute file names through UpdateFilenames.
 */
namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog.Pages
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using TalreRix.GuiTool.Engine;
	using TalreRix.GuiTool.UiHelpers.RestoreWizard;
	using TalreRix.GuiTool.UserControls;
	using TalreRix.GuiTool.Wizards;
	using Local = TalreRix.SharedLocalBLL;

	internal class SelectDbView : UserControl
	{
		private readonly RestoreOptionsData _Data;
		public SqlSourceDbControl controlSelectDb;
		private System.Windows.Forms.Button buttonVefifyPermissions;
		private System.Windows.Forms.CheckBox checkChangeDataFileNames;
		private TalreRix.GuiTool.UserControls.General.InfoIcon infoValidatePermissions;
		private TalreRix.GuiTool.UserControls.General.InfoIcon infoChangeDataFiles;
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.controlSelectDb = new SqlSourceDbControl();
			this.buttonVefifyPermissions = new System.Windows.Forms.Button();
			this.checkChangeDataFileNames = new System.Windows.Forms.CheckBox();
			this.infoValidatePermissions = new TalreRix.GuiTool.UserControls.General.InfoIcon();
			this.infoChangeDataFiles = new TalreRix.GuiTool.UserControls.General.InfoIcon();
			this.SuspendLayout();
			// 
			// controlSelectDb
			// 
			this.controlSelectDb.DatabaseName = "";
			this.controlSelectDb.Dock = System.Windows.Forms.DockStyle.Top;
			this.controlSelectDb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.controlSelectDb.InstanceName = "";
			this.controlSelectDb.Location = new System.Drawing.Point(0, 0);
			this.controlSelectDb.Login = "";
			this.controlSelectDb.MinimumSize = new System.Drawing.Size(330, 0);
			this.controlSelectDb.Name = "controlSelectDb";
			this.controlSelectDb.Password = "";
			this.controlSelectDb.Size = new System.Drawing.Size(494, 182);
			this.controlSelectDb.TabIndex = 0;
			this.controlSelectDb.WinAuth = true;
			// 
			// buttonVefifyPermissions
			// 
			this.buttonVefifyPermissions.Location = new System.Drawing.Point(3, 211);
			this.buttonVefifyPermissions.Name = "buttonVefifyPermissions";
			this.buttonVefifyPermissions.Size = new System.Drawing.Size(106, 23);
			this.buttonVefifyPermissions.TabIndex = 1;
			this.buttonVefifyPermissions.Text = "Verify permissions";
			this.buttonVefifyPermissions.UseVisualStyleBackColor = true;
			// 
			// checkChangeDataFileNames
			// 
			this.checkChangeDataFileNames.AutoSize = true;
			this.checkChangeDataFileNames.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.checkChangeDataFileNames.Location = new System.Drawing.Point(95, 179);
			this.checkChangeDataFileNames.Name = "checkChangeDataFileNames";
			this.checkChangeDataFileNames.Size = new System.Drawing.Size(264, 17);
			this.checkChangeDataFileNames.TabIndex = 3;
			this.checkChangeDataFileNames.Text = "Automatically rename database files upon restore";
			// 
			// infoValidatePermissions
			// 
			this.infoValidatePermissions.BackColor = System.Drawing.Color.Transparent;
			this.infoValidatePermissions.Location = new System.Drawing.Point(115, 215);
			this.infoValidatePermissions.Name = "infoValidatePermissions";
			this.infoValidatePermissions.Size = new System.Drawing.Size(19, 19);
			this.infoValidatePermissions.TabIndex = 2;
			// 
			// infoChangeDataFiles
			// 
			this.infoChangeDataFiles.BackColor = System.Drawing.Color.Transparent;
			this.infoChangeDataFiles.Location = new System.Drawing.Point(358, 180);
			this.infoChangeDataFiles.Name = "infoChangeDataFiles";
			this.infoChangeDataFiles.Size = new System.Drawing.Size(19, 19);
			this.infoChangeDataFiles.TabIndex = 4;
			// 
			// SelectDbView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.infoChangeDataFiles);
			this.Controls.Add(this.checkChangeDataFileNames);
			this.Controls.Add(this.infoValidatePermissions);
			this.Controls.Add(this.buttonVefifyPermissions);
			this.Controls.Add(this.controlSelectDb);
			this.Name = "SelectDbView";
			this.Size = new System.Drawing.Size(494, 245);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public SelectDbView(RestoreOptionsData data)
		{
			_Data = data;

			InitializeComponent();
			infoValidatePermissions.SetTooltip("Verify that specified account has sufficient permissions to restore a database.");

			// instances
			var instance = data.ConnectionSettings.Instance;
			// The agent bound to the configured instance comes first; without one, the agent
			// behind a file-system restore helper is used, and otherwise agent stays null.
			var serverItem = data.Agents.FindSqlServer(instance);
			AgentWrapper agent = null;
			if (serverItem != null && serverItem.Agent != null)
			{
				agent = serverItem.Agent;
			}
			else
			{
				var fsAdapter = data.RestoreHelper as AgentFsAdapterForRestore;
				if (fsAdapter != null)
				{
					agent = fsAdapter.Agent;
				}
			}

			// An agent with SQL servers lists their non-empty names. With no agent, or a
			// local-server agent, the locally installed instances are listed. A remote agent
			// without servers offers only the configured instance, or nothing when that is empty.
			IList<string> avInstances;
			if (agent != null && agent.SqlServers.Count > 0)
			{
				avInstances = (from item in agent.SqlServers where item.SqlServerInfo != null && !string.IsNullOrEmpty(item.SqlServerInfo.Name) select item.SqlServerInfo.Name).ToArray();
			}
			else if (agent == null || agent.IsLocalServer)
			{
				avInstances = Local.SqlAdapter.GetLocalInstances();
			}
			else
			{
				if (!string.IsNullOrEmpty(instance))
				{
					avInstances = new List<string> { instance };
				}
				else
				{
					avInstances = new List<string>();
				}
			}
			
			// Drives count as local only when an agent exists and can run queries.
			var areLocalDrives = agent != null && agent.CanExecuteQueries();
			controlSelectDb.FillInstances(avInstances, data.Agents, areLocalDrives, false, instance);
			// A stored instance wins over the control's choice; with none stored, the control's
			// current instance is written back into the settings.
			if (data.ConnectionSettings != null && !string.IsNullOrEmpty(data.ConnectionSettings.Instance))
			{
				controlSelectDb.InstanceName = data.ConnectionSettings.Instance;
			}
			else
			{
				data.ConnectionSettings.Instance = controlSelectDb.InstanceName;
			}
			controlSelectDb.DatabaseName = data.ConnectionSettings.Database;
			controlSelectDb.WinAuth = data.ConnectionSettings.OwnAuth;
			// WinAuth mirrors OwnAuth, so login and password are loaded only for SQL
			// authentication and are blanked when Windows authentication is on.
			controlSelectDb.Password = !data.ConnectionSettings.OwnAuth ? data.ConnectionSettings.Password : string.Empty;
			controlSelectDb.Login = !data.ConnectionSettings.OwnAuth ? data.ConnectionSettings.Login : string.Empty;

			// options
			checkChangeDataFileNames.Checked = data.RestoringSettings.ChangeFilenamesWithDbName;
			
			// Handlers are attached after the controls are filled, so the setters above do not
			// fire them or write values back.
			LinkHandlers();
			UpdateChangeFilenameAvailability();
		}


		private void LinkHandlers()
		{
			controlSelectDb.ContentChanged += controlSelectDb_ContentChanged;
			controlSelectDb.DatabaseNameChanged += (sender, e) =>
					{
						_Data.ConnectionSettings.Database = controlSelectDb.DatabaseName;
						UpdateChangeFilenameAvailability();
					};
			buttonVefifyPermissions.Click += buttonVefifyPermissions_Click;
			checkChangeDataFileNames.CheckedChanged += (sender, e) =>
			{
				_Data.RestoringSettings.ChangeFilenamesWithDbName = ((CheckBox) sender).Checked;
				// File names are recomputed with the new setting; a non-empty result is an error
				// message, shown over the parent form.
				var errorMessage = _Data.UpdateFilenames(false);
				if(!string.IsNullOrEmpty(errorMessage))
				{
					MsgBox.ShowError(ParentForm, errorMessage);
				}
			};
		}

		private void UpdateChangeFilenameAvailability()
		{
			// Value1 decides whether renaming is possible for the current settings, and Value2 is
			// the explanation shown in the info tooltip; file names are then recomputed so they
			// follow the current database name.
			var resultPair = _Data.RestoringSettings.GetRenameFilesOptionContent();
			checkChangeDataFileNames.Enabled = resultPair.Value1;
			infoChangeDataFiles.SetTooltip(resultPair.Value2);
			var errorMessage = _Data.UpdateFilenames(false);
			if (!string.IsNullOrEmpty(errorMessage))
			{
				MsgBox.ShowError(ParentForm, errorMessage);
			}
		}

		private void buttonVefifyPermissions_Click(object sender, EventArgs e)
		{
			// The cast requires this view to sit inside a form that implements IWizardInformer;
			// progress is shown before CanRestore receives the same informer.
			var wizardInformer = ((IWizardInformer)ParentForm);
			wizardInformer.ShowProgress();
			_Data.CanRestore(wizardInformer);
		}

		private void controlSelectDb_ContentChanged(object sender, EventArgs e)
		{
			var conSettings = _Data.ConnectionSettings;
			// The comparison ignores case, so switching "SQL01" to "sql01" does not set
			// SqlServerWasChanged; only a real instance change is flagged.
			if (string.Compare(conSettings.Instance, controlSelectDb.InstanceName, true) != 0)
			{
				conSettings.Instance = controlSelectDb.InstanceName;
				_Data.SqlServerWasChanged = true;
			}
			conSettings.Database = controlSelectDb.DatabaseName;
			conSettings.OwnAuth = controlSelectDb.WinAuth;
			conSettings.Login = controlSelectDb.Login;
			conSettings.Password = controlSelectDb.Password;
			_Data.SavePassword = controlSelectDb.SavePassword;
		}
	}
}
