using System.Drawing;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// The file the revision is downloaded into before it is restored, on the computer that
	/// downloads it, and the passphrase of an encrypted revision; both kept in the wizard's data.
	/// </summary>
	public class DownloadDestinationView : UserControl
	{
		private readonly BaseDownloadRestoreWizardData _Data;
		private readonly TextBox _TextTarget;
		private readonly TextBox _TextPassphrase;
		private readonly Label _LabelPassphrase;

		public DownloadDestinationView(BaseDownloadRestoreWizardData data)
		{
			_Data = data;
			Controls.Add(new Label { Text = "Download the backup into the file:", AutoSize = true, Location = new Point(3, 6) });
			_TextTarget = new TextBox { Location = new Point(3, 28), Size = new Size(430, 20) };
			_LabelPassphrase = new Label { Text = "Passphrase of the encrypted backup:", AutoSize = true, Location = new Point(3, 62) };
			_TextPassphrase = new TextBox { Location = new Point(3, 84), Size = new Size(250, 20), UseSystemPasswordChar = true };
			Controls.AddRange(new Control[] { _TextTarget, _LabelPassphrase, _TextPassphrase });
			_TextTarget.TextChanged += (s, e) => _Data.TargetPath = _TextTarget.Text.Trim();
			_TextPassphrase.TextChanged += (s, e) => _Data.PassPhrase = _TextPassphrase.Text;
			Size = new Size(450, 120);
		}

		/// <summary>
		/// The chosen revision's values: the passphrase is asked for an encrypted one.
		/// </summary>
		public void UpdateView()
		{
			_TextTarget.Text = _Data.TargetPath ?? string.Empty;
			_TextPassphrase.Text = _Data.PassPhrase ?? string.Empty;
			_LabelPassphrase.Visible = _TextPassphrase.Visible = _Data.RevisionInfo.NeedDecrypt;
		}

		/// <summary>
		/// An empty target takes the downloading actor's file template, filled with the revision's
		/// server, database, time and type.
		/// </summary>
		public void UpdateTemplate()
		{
			if (!string.IsNullOrEmpty(_TextTarget.Text) || string.IsNullOrEmpty(_Data.TargetFilePathTemplate))
				return;
			var revision = _Data.RevisionInfo;
			var time = revision.DateCreatedUtc.ToLocalTime();
			_TextTarget.Text = _Data.TargetFilePathTemplate.Replace('\\', System.IO.Path.DirectorySeparatorChar)
				.Replace("%instance", revision.SqlServerName).Replace("%db", revision.DbName).Replace("%type", revision.BackupType.ToString())
				.Replace("%YYYY", time.ToString("yyyy")).Replace("%MM", time.ToString("MM")).Replace("%DD", time.ToString("dd"))
				.Replace("%HH", time.ToString("HH")).Replace("%mm", time.ToString("mm"));
		}
	}
}
