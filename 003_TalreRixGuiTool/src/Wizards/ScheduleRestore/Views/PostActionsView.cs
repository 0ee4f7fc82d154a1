/*
 * Post-restore options for a scheduled restore. UpdateView copies the stored flag into the check
 * box. Apply writes it back.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// What follows each restore.
    /// </summary>
    internal class PostActionsView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal CheckBox checkDeleteDownloaded;

        public PostActionsView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            checkDeleteDownloaded = new CheckBox { AutoSize = true, Location = new Point(0, 0), Name = "checkDeleteDownloaded", Text = "Delete a downloaded backup file after its restore" };
            SuspendLayout();
            Controls.Add(checkDeleteDownloaded);
            Font = new Font("Tahoma", 8.25F);
            Name = "PostActionsView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            checkDeleteDownloaded.Checked = _Data.Parameters.DeleteDownloadedFile;
            // With a folder source nothing is downloaded, so the option is turned off.
            checkDeleteDownloaded.Enabled = _Data.Parameters.SourceType != SharedLocalBLL.DAL.RevSourceType.Folder;
        }

        public void Apply()
        {
            // A disabled box always stores false, so a tick left over from an earlier source type
            // is not saved.
            _Data.Parameters.DeleteDownloadedFile = checkDeleteDownloaded.Enabled && checkDeleteDownloaded.Checked;
        }
    }
}
