/*
 * Lays out the main screen as a server list panel docked on the left, a vertical splitter, and a
 * dashboard panel that fills the rest, and it saves and restores the left panel's width. Panels
 * lists the panels whose sizes are persisted. SaveLayoutToXml writes each panel's name, width and
 * height as Layout/Panels/Panel elements. RestoreLayoutFromXml reads those elements back, finds
 * each panel by name through GetPanel, and passes the sizes to SetPanelSize. The class also shows
 * the last refresh time in a footer label and exposes two sections of the dashboard.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TalreRix.SharedLocalBLL.Workers;


namespace TalreRix.GuiTool.UserControls
{
    public class MainArea : UserControl
    {
        #region Fields

        /// <summary>
        /// Used as panelMain's AutoScrollMinSize width, so a horizontal scrollbar appears once the
        /// dashboard area gets narrower than 650 pixels instead of the dashboard being squeezed.
        /// </summary>
        private const int I_MIN_DASHBOARD_WIDTH = 650;

        // to load/save
        private General.PanelEx[] Panels;
        #endregion
        private TalreRix.GuiTool.UserControls.General.PanelEx panelInstances;
        private System.Windows.Forms.Splitter splitterVertical;
        internal InstancesControl instancesControl;
        private TalreRix.GuiTool.UserControls.General.PanelEx panelDashBords;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.Panel panelMain;
        internal TalreRix.GuiTool.UserControls.MA.DashboardControl Dashboard;
        private TalreRix.GuiTool.UserControls.General.PanelWithBorder panelBottom;
        private MainAreaHeader mainAreaHeader;
        private System.Windows.Forms.Label labelLastRefresh;
        private IContainer components;

        #region Properties

        private DateTime _LastRefreshDate;

        /// <summary>
        /// Setting this also rewrites the footer label, and DateTime.MinValue clears the label text
        /// instead of showing a date.
        /// </summary>
        public DateTime LastRefreshDate
        {
            get { return _LastRefreshDate; }
            set
            {
                _LastRefreshDate = value;

                if (_LastRefreshDate == DateTime.MinValue)
                {
                    this.labelLastRefresh.Text = string.Empty;
                }
                else
                {
                    this.labelLastRefresh.Text = string.Format("Last Refresh: {0}", _LastRefreshDate);
                }
            }
        }

        #endregion


        public MainArea()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because before that call panelInstances is
            // still null.
            this.Panels = new General.PanelEx[] { this.panelInstances };

            mainAreaHeader.BackColor = TalreRix.GuiTool.UiStyle.CustomColor.DashBordBackgroundColor;

            // These values replace the header colors assigned in InitializeComponent, giving both
            // panels a dark gradient with light text.
            panelInstances.HeaderBeginColor = System.Drawing.SystemColors.ControlDark;
            panelInstances.HeaderEndColor = System.Drawing.SystemColors.ControlDarkDark;
            panelInstances.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            panelInstances.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;

            panelDashBords.HeaderBeginColor = System.Drawing.SystemColors.ControlDark;
            panelDashBords.HeaderEndColor = System.Drawing.SystemColors.ControlDarkDark;
            panelDashBords.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            panelDashBords.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Controls are added as panelDashBords, then the splitter, then panelInstances, and
        /// docking runs in reverse order, so panelInstances takes the left edge, the splitter sits
        /// next to it and the dashboard fills what remains. The splitter keeps the left panel at
        /// least 200 pixels wide and leaves at least 600 for the dashboard.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainArea));
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelDashBords = new TalreRix.GuiTool.UserControls.General.PanelEx();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.Dashboard = new TalreRix.GuiTool.UserControls.MA.DashboardControl();
            this.panelBottom = new TalreRix.GuiTool.UserControls.General.PanelWithBorder();
            this.labelLastRefresh = new System.Windows.Forms.Label();
            this.mainAreaHeader = new TalreRix.GuiTool.UserControls.MainAreaHeader();
            this.panelInstances = new TalreRix.GuiTool.UserControls.General.PanelEx();
            this.instancesControl = new TalreRix.GuiTool.UserControls.InstancesControl();
            this.panelDashBords.SuspendLayout();
            this.panelContainer.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelInstances.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterVertical
            // 
            this.splitterVertical.Location = new System.Drawing.Point(258, 0);
            this.splitterVertical.MinExtra = 600;
            this.splitterVertical.MinSize = 200;
            this.splitterVertical.Name = "splitterVertical";
            this.splitterVertical.Size = new System.Drawing.Size(3, 654);
            this.splitterVertical.TabIndex = 1;
            this.splitterVertical.TabStop = false;
            // 
            // panelDashBords
            // 
            this.panelDashBords.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelDashBords.BorderWidth = 1;
            this.panelDashBords.Collapsed = false;
            this.panelDashBords.Controls.Add(this.panelContainer);
            this.panelDashBords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDashBords.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelDashBords.HeaderBeginColor = System.Drawing.SystemColors.Control;
            this.panelDashBords.HeaderEndColor = System.Drawing.SystemColors.ControlDark;
            this.panelDashBords.HeaderForeColor = System.Drawing.SystemColors.WindowText;
            this.panelDashBords.HeaderHeight = 22;
            this.panelDashBords.HeaderText = "SQL Cloud Backup Dashboard";
            this.panelDashBords.HeaderText2 = "";
            this.panelDashBords.Icon = null;
            this.panelDashBords.IconTransparentColor = System.Drawing.Color.White;
            this.panelDashBords.Location = new System.Drawing.Point(261, 0);
            this.panelDashBords.Name = "panelDashBords";
            this.panelDashBords.Padding = new System.Windows.Forms.Padding(1, 23, 1, 1);
            this.panelDashBords.ShowButton = false;
            this.panelDashBords.Size = new System.Drawing.Size(718, 654);
            this.panelDashBords.TabIndex = 2;
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.panelMain);
            this.panelContainer.Controls.Add(this.panelBottom);
            this.panelContainer.Controls.Add(this.mainAreaHeader);
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(1, 23);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(716, 630);
            this.panelContainer.TabIndex = 4;
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.AutoScrollMinSize = new System.Drawing.Size(I_MIN_DASHBOARD_WIDTH, 0);
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Controls.Add(this.Dashboard);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 68);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(716, 539);
            this.panelMain.TabIndex = 2;
            // 
            // Dashboard
            // 
            this.Dashboard.Dock = System.Windows.Forms.DockStyle.Top;
            this.Dashboard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Dashboard.Location = new System.Drawing.Point(0, 0);
            this.Dashboard.Name = "Dashboard";
            this.Dashboard.Padding = new System.Windows.Forms.Padding(10);
            this.Dashboard.Size = new System.Drawing.Size(699, 819);
            this.Dashboard.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.panelBottom.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.panelBottom.BorderVisible = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBottom.Controls.Add(this.labelLastRefresh);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 607);
            this.panelBottom.MaximumSize = new System.Drawing.Size(0, 23);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(716, 23);
            this.panelBottom.TabIndex = 1;
            // 
            // labelLastRefresh
            // 
            this.labelLastRefresh.AutoSize = true;
            this.labelLastRefresh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelLastRefresh.Location = new System.Drawing.Point(10, 5);
            this.labelLastRefresh.Name = "labelLastRefresh";
            this.labelLastRefresh.Size = new System.Drawing.Size(0, 13);
            this.labelLastRefresh.TabIndex = 0;
            // 
            // mainAreaHeader
            // 
            this.mainAreaHeader.Description = "On this dashboard you can check the current status of your backups and see if any errors occurred during past backups.";
            this.mainAreaHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainAreaHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mainAreaHeader.Image = ((System.Drawing.Image)(resources.GetObject("mainAreaHeader.Image")));
            this.mainAreaHeader.Location = new System.Drawing.Point(0, 0);
            this.mainAreaHeader.MinimumSize = new System.Drawing.Size(0, 60);
            this.mainAreaHeader.Name = "mainAreaHeader";
            this.mainAreaHeader.Size = new System.Drawing.Size(716, 68);
            this.mainAreaHeader.TabIndex = 0;
            // 
            // panelInstances
            // 
            this.panelInstances.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelInstances.BorderWidth = 1;
            this.panelInstances.Collapsed = false;
            this.panelInstances.Controls.Add(this.instancesControl);
            this.panelInstances.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelInstances.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.panelInstances.HeaderBeginColor = System.Drawing.SystemColors.Control;
            this.panelInstances.HeaderEndColor = System.Drawing.SystemColors.ControlDark;
            this.panelInstances.HeaderForeColor = System.Drawing.SystemColors.WindowText;
            this.panelInstances.HeaderHeight = 22;
            this.panelInstances.HeaderText = "SQL Servers";
            this.panelInstances.HeaderText2 = "";
            this.panelInstances.Icon = null;
            this.panelInstances.IconTransparentColor = System.Drawing.Color.White;
            this.panelInstances.Location = new System.Drawing.Point(0, 0);
            this.panelInstances.Name = "panelInstances";
            this.panelInstances.Padding = new System.Windows.Forms.Padding(1, 23, 1, 1);
            this.panelInstances.ShowButton = false;
            this.panelInstances.Size = new System.Drawing.Size(258, 654);
            this.panelInstances.TabIndex = 0;
            // 
            // instancesControl
            // 
            this.instancesControl.BackColor = System.Drawing.SystemColors.Window;
            this.instancesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instancesControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.instancesControl.Location = new System.Drawing.Point(1, 23);
            this.instancesControl.Name = "instancesControl";
            this.instancesControl.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.instancesControl.Size = new System.Drawing.Size(256, 630);
            this.instancesControl.TabIndex = 1;
            // 
            // MainArea
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelDashBords);
            this.Controls.Add(this.splitterVertical);
            this.Controls.Add(this.panelInstances);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "MainArea";
            this.Size = new System.Drawing.Size(979, 654);
            this.panelDashBords.ResumeLayout(false);
            this.panelDashBords.PerformLayout();
            this.panelContainer.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelInstances.ResumeLayout(false);
            this.panelInstances.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Methods

        private TalreRix.GuiTool.UserControls.General.PanelEx GetPanel(string name)
        {
            // Linear search by control Name that returns the first match, or null when the name is
            // unknown or empty.
            foreach (General.PanelEx panel in Panels) if (panel.Name == name) return panel;
            return null;
        }

        /// <summary>
        /// save all panels info to xml file
        /// </summary>
        internal void SaveLayoutToXml(string filename)
        {
            // FileMode.Create overwrites any existing file, and the output is UTF-16; disposing
            // the writer closes the stream.
            using (XmlTextWriter xml = new XmlTextWriter(new FileStream(filename, FileMode.Create, FileAccess.Write), Encoding.Unicode))
            {
                xml.WriteStartDocument();
                xml.WriteStartElement("Layout");
                xml.WriteAttributeString("version", "1");

                // write panels
                xml.WriteStartElement("Panels");
                foreach (General.PanelEx panel in Panels)
                {
                    // now write panel info
                    xml.WriteStartElement("Panel");
                    xml.WriteAttributeString("name", panel.Name);
                    xml.WriteAttributeString("width", panel.Width.ToString());
                    xml.WriteAttributeString("height", panel.Height.ToString());
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();

                xml.WriteEndElement();
                xml.WriteEndDocument();
            }
        }
        /// <summary>
        /// restore all panels info from xml file
        /// </summary>
        internal void RestoreLayoutFromXml(string filename)
        {
            XmlDocument xdoc = new XmlDocument();
            // With a null resolver, the loader does not fetch external DTDs or entities that the
            // file refers to.
            xdoc.XmlResolver = null;
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                xdoc.Load(stream);
            }

            // Only Panel elements under /Layout/Panels are read, and an entry whose name matches
            // no listed panel is skipped.
            foreach (XmlNode node in xdoc.SelectNodes("/Layout/Panels/Panel"))
            {
                string name = XmlWorker.GetAttributeString(node, "name", string.Empty);
                General.PanelEx panel = GetPanel(name);
                if (panel != null)
                {
                    // -1 is the default passed in case an attribute is absent; SetPanelSize then
                    // raises such a width to the minimum.
                    int width = XmlWorker.GetAttributeInt(node, "width", -1);
                    int height = XmlWorker.GetAttributeInt(node, "height", -1);
                    SetPanelSize(panel, width, height);
                }
            }
        }
        /// <summary>
        /// Only the width of panelInstances is applied. A value below instancesControl's minimum
        /// width is raised to it: with a minimum of 150, a saved width of 100 or -1 becomes 150,
        /// while 300 stays 300.
        /// </summary>
        private void SetPanelSize(General.PanelEx panel, int width, int height)
        {
            //=== INFO: height parameter not used for the moment because only panel resized is across Width (splitter vertical)
            if (panel == this.panelInstances)
                this.panelInstances.Width = (width < this.instancesControl.MinimumSize.Width ? this.instancesControl.MinimumSize.Width : width);
        }
        #endregion
        #region nested child references
        /// <summary>
        /// Lets callers reach these dashboard sections without going through Dashboard themselves.
        /// </summary>
        public MA.Dashboard.BackupHistorySection HistoryControl { get { return this.Dashboard.sectionBackupHistory; } }
        public MA.Dashboard.ErrorSetSection ErrorsControl { get { return this.Dashboard.sectionLastErrors; } }
        #endregion
    }
}
