/*
 * Edits three restore parameters for a folder source: the folder, the list of databases and the
 * passphrase. UpdateView copies them from the shared wizard data into the text boxes. Apply writes
 * the trimmed text back. On the way in the database list is joined with ", ", and on the way out
 * ScheduleRestoreWizardData.SplitNames splits it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Views
{
    /// <summary>
    /// The folder of backup files on the agent's computer, the databases to restore from it and
    /// the passphrase of their files.
    /// </summary>
    internal class SourceTypeFolderView : UserControl, IScheduleRestoreView
    {
        private readonly ScheduleRestoreWizardData _Data;
        internal TextBox textFolder;
        internal Button buttonBrowse;
        internal TextBox textDatabases;
        internal TextBox textPassphrase;

        public SourceTypeFolderView(ScheduleRestoreWizardData data)
        {
            _Data = data;
            InitializeComponent();
            // The passphrase box hides its text unless the ShowPasswords registry setting is on.
            textPassphrase.UseSystemPasswordChar = !RegistryWorker.Instance.InternalVariables.ShowPasswords;
            buttonBrowse.Click += (s, e) =>
            {
                // An empty or null result, such as a cancelled dialog, leaves the folder already
                // typed in place.
                var folder = _Data.SelectFolderForWrite(ParentForm, "Folder of backup files", false, textFolder.Text);
                if (!string.IsNullOrEmpty(folder))
                    textFolder.Text = folder;
            };
        }

        private void InitializeComponent()
        {
            textFolder = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 18), Name = "textFolder", Size = new Size(360, 21) };
            buttonBrowse = new Button { Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(366, 16), Name = "buttonBrowse", Size = new Size(32, 23), Text = "..." };
            textDatabases = new TextBox { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(0, 68), Name = "textDatabases", Size = new Size(398, 21) };
            textPassphrase = new TextBox { Location = new Point(0, 118), Name = "textPassphrase", Size = new Size(170, 21) };
            SuspendLayout();
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 0), Text = "Folder of the backup files (on the agent's computer):" });
            Controls.Add(textFolder);
            Controls.Add(buttonBrowse);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 50), Text = "Databases to restore (separated by commas; empty: all):" });
            Controls.Add(textDatabases);
            Controls.Add(new Label { AutoSize = true, Location = new Point(0, 100), Text = "Passphrase of the backup files:" });
            Controls.Add(textPassphrase);
            Font = new Font("Tahoma", 8.25F);
            Name = "SourceTypeFolderView";
            Size = new Size(398, 338);
            ResumeLayout(false);
            PerformLayout();
        }

        public void UpdateView()
        {
            textFolder.Text = _Data.Parameters.SourceFolder;
            textDatabases.Text = string.Join(", ", _Data.Parameters.Databases);
            textPassphrase.Text = _Data.Parameters.Passphrase;
        }

        public void Apply()
        {
            // Only surrounding spaces are removed; the folder is not checked here.
            _Data.Parameters.SourceFolder = textFolder.Text.Trim();
            _Data.Parameters.Databases = ScheduleRestoreWizardData.SplitNames(textDatabases.Text);
            _Data.Parameters.Passphrase = textPassphrase.Text.Trim();
        }
    }
}
