using System;
using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// Where the backup to restore or download is: a backup file, or a storage its revisions were
	/// uploaded to (the web storage, or one of the agent's FTP locations). The choice is the
	/// revision's source in the wizard's data.
	/// </summary>
	public partial class SelectRevSourceTypeView : UserControl
	{
		private readonly BaseDownloadRestoreWizardData _Data;

		public SelectRevSourceTypeView(BaseDownloadRestoreWizardData data)
		{
			_Data = data;
			InitializeComponent();
			radioLocalFile.Visible = _Data.IsRestoreWizard;
			radioLocalFile.Checked = _Data.RevisionInfo.SourceType == RevSourceType.LocalFile;
			radioCloud.Checked = _Data.RevisionInfo.SourceType == RevSourceType.SqlCloudRev;
			radioCloud.Enabled = true;
			radioLocalFile.CheckedChanged += SourceChanged;
			radioCloud.CheckedChanged += SourceChanged;
			radioFtp.CheckedChanged += SourceChanged;
			comboFtpServers.SelectedIndexChanged += SourceChanged;
		}

		/// <summary>
		/// The FTP locations of the agent.
		/// </summary>
		public void LoadContent()
		{
			comboFtpServers.Items.Clear();
			if (_Data.FtpServers == null)
				return;
			foreach (var server in _Data.FtpServers)
				comboFtpServers.Items.Add(server.GetSummary());
			radioFtp.Enabled = comboFtpServers.Items.Count > 0;
			var source = _Data.RevisionInfo.Source;
			var index = source == null ? -1 : _Data.FtpServers.FindIndex(x => x.LocationId == source.LocationId);
			radioFtp.Checked = _Data.RevisionInfo.SourceType == RevSourceType.FtpRev && index >= 0;
			comboFtpServers.SelectedIndex = radioFtp.Enabled ? Math.Max(index, 0) : -1;
		}

		private void SourceChanged(object sender, EventArgs e)
		{
			comboFtpServers.Enabled = radioFtp.Checked;
			if (radioFtp.Checked && comboFtpServers.SelectedIndex < 0 && comboFtpServers.Items.Count > 0)
				comboFtpServers.SelectedIndex = 0;
			_Data.DownloadParameters.Uploads_SqlServers = null;
			_Data.DownloadParameters.Uploads_Revisions = null;
			if (radioCloud.Checked)
				_Data.RevisionInfo.SetSource(RevSourceType.SqlCloudRev, new SmallLocationInfo { LocationId = -1, LocationType = UploadStorageType.SqlCloud });
			else if (radioFtp.Checked && comboFtpServers.SelectedIndex >= 0)
				_Data.RevisionInfo.SetSource(RevSourceType.FtpRev, new SmallLocationInfo { LocationId = _Data.FtpServers[comboFtpServers.SelectedIndex].LocationId, LocationType = UploadStorageType.Ftp });
			else if (radioLocalFile.Checked)
				_Data.RevisionInfo.SetSource(RevSourceType.LocalFile, null);
		}
	}
}
