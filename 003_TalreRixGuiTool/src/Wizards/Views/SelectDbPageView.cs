/*
 * Hosts a SQL source control and keeps the shared ISelectDbWizardData in step with it. When the
 * page loads, and whenever the control reports a content change, ChangeSource copies the
 * connection settings, the save-password flag and the selected server into the data. It then picks
 * the matching agent: the selected server's own agent if there is one, otherwise an agent found by
 * the host part of the instance name. The chosen agent is handed to ChangeAgent.
 */
namespace TalreRix.GuiTool.Wizards.Views
{
    using System;
    using System.Windows.Forms;
    using TalreRix.GuiTool.Engine;
    using TalreRix.GuiTool.Utils;
    
    /// <summary>
    /// Represents a User Control, which can be used for specifying connection settings.
    /// </summary>
    public class SelectDbPageView : UserControl
    {
        private ISelectDbWizardData _Data;
        public UserControls.SqlSourceDbControl controlSourceDb;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.controlSourceDb = new TalreRix.GuiTool.UserControls.SqlSourceDbControl();
            this.SuspendLayout();
            // 
            // sqlSourceDbControl
            // 
            this.controlSourceDb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlSourceDb.DatabaseName = "";
            this.controlSourceDb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.controlSourceDb.InstanceName = "";
            this.controlSourceDb.Location = new System.Drawing.Point(3, 3);
            this.controlSourceDb.Login = "";
            this.controlSourceDb.MinimumSize = new System.Drawing.Size(330, 0);
            this.controlSourceDb.Name = "sqlSourceDbControl";
            this.controlSourceDb.Password = "";
            this.controlSourceDb.Size = new System.Drawing.Size(394, 208);
            this.controlSourceDb.TabIndex = 0;
            this.controlSourceDb.WinAuth = true;
            // 
            // SelectDbPageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlSourceDb);
            this.Name = "SelectDbPageView";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDbPageView"/> class.
        /// </summary>
        public SelectDbPageView(ISelectDbWizardData data)
        {
            _Data = data;
            InitializeComponent();
            // The initial database name is set before ContentChanged is subscribed, so this
            // assignment does not reach ChangeSource; the Load handler pushes the first full state
            // instead.
            controlSourceDb.DatabaseName = _Data.InitialDatabaseName;

            controlSourceDb.ContentChanged += controlSourceDb_ContentChanged;
            this.Load += SelectDbPageView_Load;
        }

        void SelectDbPageView_Load(object sender, System.EventArgs e)
        {
            ChangeSource();
        }

        private void controlSourceDb_ContentChanged(object sender, EventArgs e)
        {
            ChangeSource();
        }

        private void ChangeSource()
        {
            // The order matters: SqlServerActor must be stored before the agent lookup below reads
            // it.
            _Data.ConnectionSettings = controlSourceDb.GetConnectionSettings();
            _Data.SavePassword = controlSourceDb.SavePassword;
            _Data.SqlServerActor = controlSourceDb.SelectedServer;

            AgentWrapper agent;
            if (_Data.SqlServerActor != null)
                agent = _Data.SqlServerActor.Agent;
            else
            {
                // With no server object selected, the agent is matched by host name; for example,
                // an instance name with a host and an instance part looks up the agent for that
                // host.
                string host = AgentListStore.ExtractHostFromInstanceName(_Data.ConnectionSettings.Instance);
                agent = _Data.Agents.FindTheSameAgent(host);
            }

            _Data.ChangeAgent(agent);
        }
    }
}
