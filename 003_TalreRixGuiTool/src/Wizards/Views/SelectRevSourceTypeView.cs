using System.Windows.Forms;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Views
{
	/// <summary>
	/// Where the backup to restore or download is: a backup file, or a storage its revisions were
	/// uploaded to (the agent's FTP locations listed). Browsing the storages comes with the
	/// download job, so only the backup file is offered now.
	/// </summary>
	public partial class SelectRevSourceTypeView : UserControl
	{
		private readonly BaseDownloadRestoreWizardData _Data;

		public SelectRevSourceTypeView(BaseDownloadRestoreWizardData data)
		{
			_Data = data;
			InitializeComponent();
			radioLocalFile.Checked = _Data.RevisionInfo.SourceType == RevSourceType.LocalFile;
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
				comboFtpServers.Items.Add(server.LocationId);
		}
	}
}
