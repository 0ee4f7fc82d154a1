/*
 * Middle page of the download wizard. It loads the file server list once, then checks the chosen
 * server, items and version before moving on to the destination page. Load calls
 * DownloadFilesWizardData.LoadData and, if that reports no error, runs the view update and the
 * base loading through ThreadGuiWorker with the informer's form. The informer must therefore be a
 * Form.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.DownloadFiles.Views;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Models
{
    public class FileSourceModel: WizardPageBaseModel
    {
        private DownloadFilesWizardData _Data;
        private FileSourceView _Content;
        /// <summary>
        /// Set only after a load without error, so a failed load is tried again on the next visit.
        /// </summary>
        private bool WasLoaded;

        public FileSourceModel(DownloadFilesWizardData data, FileSourceView content)
            :base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title
        {
            get { return "Select files"; }
        }

        public override string Description
        {
            get
            {
                return "Select files and folders to download from the SQL Cloud Backup web storage"; 
            }
        }

        public override int Key
        {
            get { return (int)WizardPage.FileSource; }
        }

        public override int PrevPageKey
        {
            get
            {
                // When the server-choice page is skipped this page opens the wizard, so -1 gives
                // it no back target.
                if (!_Data.ShowSelectActor)
                {
                    return -1;
                }
                return (int) WizardPage.DestinationServer;
            }
        }

        public override int NextPageKey
        {
            get { return (int)WizardPage.DestinationFolder; }
        }

        public override bool Validate(IWizardInformer informer)
        {
            if (String.IsNullOrEmpty(_Data.AgentId))
            {
                informer.ShowInformation("Please choose server.");
                return false;
            }
            // A null or empty id list counts as nothing selected.
            if (_Data.TreeIds == null || _Data.TreeIds.Length == 0)
            {
                informer.ShowInformation("Please choose files to download.");
                return false;
            }
            // Only a point-in-time download checks the date: a moment later than DateTime.Now is
            // rejected, and the current time or any earlier one passes.
            if (_Data.VersionType == DownloadFilesVersionType.PointInTime && _Data.PointInTime > DateTime.Now)
            {
                informer.ShowInformation("Please specify a valid date and time.");
                return false;
            }
            return true;
        }

        public override bool LongLoad
        {
            get
            {
                return true;
            }
        }

        public override void Load(IWizardInformer informer)
        {
            if (!WasLoaded)
            {
                // On error the page stays unloaded and the view is not updated.
                string error = _Data.LoadData();
                if (!String.IsNullOrEmpty(error))
                {
                    informer.ShowError(error);
                    return;
                }
                WasLoaded = true;
                
                // The informer is cast to Form for ThreadGuiWorker, so passing an informer that is
                // not a Form throws here.
                ThreadGuiWorker.Invoke((Form)informer, () =>
                {
                    _Content.UpdateView();
                    base.Load(informer);
                });
                
            }
        }
    }
}
