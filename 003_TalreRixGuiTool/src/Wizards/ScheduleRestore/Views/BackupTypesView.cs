using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// Which backups of the source are restored: the newest full backup of each database.
    /// </summary>
    internal class BackupTypesView : UserControl
    {
        private Label labelTypes;

        public BackupTypesView()
        {
            labelTypes = new Label { AutoSize = true, Location = new Point(0, 0), Name = "labelTypes" };
            Controls.Add(labelTypes);
            Font = new Font("Tahoma", 8.25F);
            Size = new Size(398, 338);
        }

        public void UpdateView()
        {
            labelTypes.Text = "At each run the newest full backup of each database is restored, unless it was restored before.";
        }
    }
}
