/*
 * Lets the user pick where revisions come from (a folder, an FTP server or cloud storage) and maps
 * the choice to and from Parameters.SourceType.
 */
using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// Where the new revisions are looked for.
    /// </summary>
    internal class SourceTypeView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal RadioButton radioFolder;
        internal RadioButton radioFtp;
        internal RadioButton radioCloud;

        public SourceTypeView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            radioFolder = new RadioButton { AutoSize = true, Location = new Point(0, 0), Name = "radioFolder", Text = "A folder of backup files on the agent's computer" };
            radioFtp = new RadioButton { AutoSize = true, Location = new Point(0, 30), Name = "radioFtp", Text = "An FTP server the agent uploads to" };
            radioCloud = new RadioButton { AutoSize = true, Location = new Point(0, 60), Name = "radioCloud", Text = "The cloud storage of the account" };
            SuspendLayout();
            Controls.Add(radioFolder);
            Controls.Add(radioFtp);
            Controls.Add(radioCloud);
            Font = new Font("Tahoma", 8.25F);
            Name = "SourceTypeView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            var type = _Data.Parameters.SourceType;
            radioFolder.Checked = type == RevSourceType.Folder;
            radioFtp.Checked = type == RevSourceType.Ftp;
            // A SourceType other than these three leaves every button unchecked.
            radioCloud.Checked = type == RevSourceType.SqlCloud;
        }

        public void Apply()
        {
            // Folder is the fallback: when neither FTP nor cloud is checked, including when no
            // button is checked, Folder is stored.
            _Data.Parameters.SourceType = radioFtp.Checked ? RevSourceType.Ftp : radioCloud.Checked ? RevSourceType.SqlCloud : RevSourceType.Folder;
        }
    }
}
