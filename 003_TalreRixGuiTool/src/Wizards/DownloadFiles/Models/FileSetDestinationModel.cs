/*
 * Last page of the download wizard, where the destination and passphrase are checked before the
 * download is started. It has no next page. Its action hands over to
 * DownloadFilesWizardData.StartDownload, and that call's result becomes the action's result.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.DownloadFiles.Views;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.GuiTool.Wizards.DownloadFiles.Models
{
    class FileSetDestinationModel: WizardPageBaseModel
    {
        private DownloadFilesWizardData _Data;
        private FileSetDestinationView _Content;

        public FileSetDestinationModel(DownloadFilesWizardData data, FileSetDestinationView content)
            :base(content)
        {
            _Data = data;
            _Content = content;
        }
        public override string Title
        {
            get { return "File Download Settings"; }
        }

        public override string Description
        {
            get
            {
                return "Please specify where do you want to save the downloaded files and additional settings";
            }
        }

        public override int Key
        {
            get { return (int) WizardPage.DestinationFolder; }
        }

        public override int PrevPageKey
        {
            get { return (int) WizardPage.FileSource; }
        }

        /// <summary>
        /// -1 marks this as the final page; the Download button runs the action instead of moving
        /// on.
        /// </summary>
        public override int NextPageKey
        {
            get { return -1; }
        }

        public override string ButtonNextText
        {
            get
            {
                return "Download";
            }
        }

        public override bool Validate(IWizardInformer informer)
        {
            // A destination folder is needed only when files are not restored to their original
            // paths.
            if (!_Data.RestoreToOriginalPaths && String.IsNullOrEmpty(_Data.TargetPath))
            {
                informer.ShowInformation("Please specify a valid destination folder.");
                return false;
            }
            // A passphrase is required in both restore modes.
            if (String.IsNullOrEmpty(_Data.Passphrase))
            {
                informer.ShowInformation("Please specify a passphrase.");
                return false;
            }
            return true;
        }

        public override bool HasAction
        {
            get { return true; }
        }

        /// <summary>
        /// Returns false when the service reports an error, after that error has been shown.
        /// </summary>
        public override bool ExecuteAction(IWizardInformer informer)
        {
            return _Data.StartDownload(informer);
        }
    }
}
