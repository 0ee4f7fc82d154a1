/*
 * Holds one borderless NoDoubleClickTreeView that fills the control and keeps its selection
 * highlighted when focus leaves; the tree is internal, so other code in the assembly fills it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace TalreRix.GuiTool.UserControls
{
    /// <summary>
    /// The server panel of the main area: the tree of SQL Servers and their databases.
    /// </summary>
    public class InstancesControl : UserControl
    {
        internal NoDoubleClickTreeView treeInstances;
        private IContainer components;

        public InstancesControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeInstances = new TalreRix.GuiTool.UserControls.NoDoubleClickTreeView();
            this.SuspendLayout();
            // 
            // treeInstances
            // 
            this.treeInstances.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeInstances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeInstances.HideSelection = false;
            this.treeInstances.Location = new System.Drawing.Point(0, 0);
            this.treeInstances.Name = "treeInstances";
            this.treeInstances.Size = new System.Drawing.Size(256, 630);
            this.treeInstances.TabIndex = 0;
            // 
            // InstancesControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.treeInstances);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MinimumSize = new System.Drawing.Size(120, 0);
            this.Name = "InstancesControl";
            this.Size = new System.Drawing.Size(256, 630);
            this.ResumeLayout(false);
        }
    }
}
