/*
 * Shows the target SQL Server instance as read-only text and edits the name of the target
 * database, which may hold the placeholders that its label lists.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// The SQL Server restored into (the one whose agent runs the task) and the name of the
    /// target database.
    /// </summary>
    internal class TargetSqlServerView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal Label labelServer;
        internal TextBox textDatabase;

        public TargetSqlServerView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelServer = new Label { AutoSize = true, Location = new Point(0, 0), Name = "labelServer" };
            textDatabase = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 50), Name = "textDatabase", Size = new Size(398, 21) };
            SuspendLayout();
            Controls.Add(labelServer);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 32), Text = "Target database (%DB: the backed up database's name; %YYYY, %MM, %DD, %HH, %mm: the backup's time):" });
            Controls.Add(textDatabase);
            Font = new Font("Tahoma", 8.25F);
            Name = "TargetSqlServerView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            // The instance is only displayed. Apply never writes it back, so it keeps whatever
            // value the wizard data already holds.
            labelServer.Text = "SQL Server: " + _Data.Parameters.Target.Instance;
            textDatabase.Text = _Data.Parameters.Target.Database;
        }

        public void Apply()
        {
            // Placeholders are stored as typed; only surrounding spaces are removed.
            _Data.Parameters.Target.Database = textDatabase.Text.Trim();
        }
    }
}
