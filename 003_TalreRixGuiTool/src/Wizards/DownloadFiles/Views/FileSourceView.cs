using System;
using System.Windows.Forms;
using TalreRix.GuiTool.UserControls.General;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Views
{
    /// <summary>
    /// The agent whose backed-up files are downloaded, its files and folders in the cloud's file
    /// storage, and the version: the latest, or the latest by a point in time.
    /// </summary>
    public partial class FileSourceView : UserControl
    {
        private readonly DownloadFilesWizardData _Data;

        public FileSourceView(DownloadFilesWizardData data)
        {
            _Data = data;
            InitializeComponent();
            datePointInTime.Value = DateTime.Now;
            comboSources.SelectedIndexChanged += (s, e) => SelectSource(comboSources.SelectedItem as TransFileServerInfo);
            fsTree.tree.AfterCheck += (s, e) => ReadChecked();
            radioPointInTime.CheckedChanged += (s, e) => ReadVersion();
            datePointInTime.ValueChanged += (s, e) => ReadVersion();
        }

        /// <summary>
        /// The agents the cloud holds files of, the selected one's files in the tree.
        /// </summary>
        public void UpdateView()
        {
            comboSources.Items.Clear();
            if (_Data.FileServers != null)
                comboSources.Items.AddRange(_Data.FileServers);
            comboSources.SelectedItem = _Data.SelectedSourceServer;
        }

        private void SelectSource(TransFileServerInfo source)
        {
            _Data.SelectedSourceServer = source;
            _Data.AgentId = source != null ? source.AgentId : null;
            if (source != null)
                fsTree.Init(_Data.DownloadActor.Agent.QueryExecutor, new Guid(source.AgentId));
            ReadChecked();
        }

        private void ReadChecked()
        {
            _Data.TreeIds = fsTree.GetListCheckedItems(DownloadFilePropertyType.TreeId);
            _Data.SourcePaths = fsTree.GetListCheckedItems(DownloadFilePropertyType.Path);
            _Data.CheckedFiles = fsTree.GetCheckedFilesCount();
            _Data.CheckedFolders = fsTree.GetCheckedFoldersCount();
        }

        private void ReadVersion()
        {
            datePointInTime.Enabled = radioPointInTime.Checked;
            _Data.VersionType = radioPointInTime.Checked ? DownloadFilesVersionType.PointInTime : DownloadFilesVersionType.Latest;
            _Data.PointInTime = datePointInTime.Value;
        }
    }
}
