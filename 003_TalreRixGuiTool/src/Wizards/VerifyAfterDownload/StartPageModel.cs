/*
 * Runs the first page of the verify-after-download wizard. Load asks VerificationExecutor for the
 * revision's file info, then handles the result on the form's thread. If the file is missing, it
 * stores an error message and jumps to Finish. Otherwise it sets Encrypted from the storage
 * chain's Encryption flag and loads the page content. Validate then requires a passphrase for
 * encrypted backups before Next, labelled Verify, moves to Progress.
 */
using System;
using TalreRix.SharedLocalBLL.DAL;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    internal class StartPageModel : WizardPageBaseModel
    {
        #region Private fields

        /// <summary>
        /// This typed copy of the content lets Load call LoadContent without a cast.
        /// </summary>
        private StartPage _Content;
        private VerifyAfterDownloadData _Data;

        #endregion

        #region WizardPage overloads

        public override string Title
        {
            get { return "Verify integrity of the downloaded backup"; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override string ButtonNextText
        {
            // The ampersand makes V the button's access key in Windows Forms.
            get { return "&Verify"; }
        }

        public override int Key
        {
            // Page keys here are enum GetHashCode values. MoveToPage below uses the same form to
            // reach Finish.
            get { return WizardStep.Start.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            // Start has no earlier page, so -1 is returned instead of a page key.
            get { return -1; }
        }

        public override int NextPageKey
        {
            get { return WizardStep.Progress.GetHashCode(); }
        }

        #endregion

        #region Constructors

        public StartPageModel(VerifyAfterDownloadData data, StartPage content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        #endregion

        public override bool Validate(IWizardInformer informer)
        {
            // An empty passphrase is rejected only when Encrypted is set. Unencrypted backups pass
            // without one.
            if (_Data.Encrypted && string.IsNullOrEmpty(_Data.PassPhrase))
            {
                informer.ShowInformation("Please specify a passphrase.");
                return false;
            }

            return true;
        }

        public override bool LongLoad
        {
            get { return true; }
        }

        public override void Load(IWizardInformer informer)
        {
            // The query runs on the calling thread before Invoke. Only the handling of its result
            // is marshalled to the form.
            ServiceQueryResult<TalreRix.SharedLocalBLL.DALSerializable.VerifyAfterDownloadRevInfo> oResult = _Data.VerificationExecutor.GetRevFileInfo(_Data.FileName, _Data.RevisionId); 

            ThreadGuiWorker.Invoke(Content.ParentForm, delegate
                                                         {
                                                             // On error the message is shown and nothing else
                                                             // changes. VerifiedObjInfo keeps its previous value.
                                                             if (!string.IsNullOrEmpty(oResult.Error))
                                                             {
                                                                 informer.ShowError(oResult.Error);
                                                                 return;
                                                             }

                                                             _Data.VerifiedObjInfo = oResult.Value;

                                                             // A missing file skips Progress and goes straight to
                                                             // Finish with the stored message. LoadContent is not
                                                             // called in this case.
                                                             if (!_Data.VerifiedObjInfo.RevInfo.FileExists)
                                                             {
                                                                 _Data.ErrorMessage =
                                                                     "The downloaded file was not found. Probably the file was deleted.";
                                                                 
                                                                 WizardModel.MoveToPage(WizardStep.Finish.GetHashCode());
                                                                 
                                                                 return;
                                                             }

                                                             // A null StorageInfo counts as unencrypted.
                                                             // Otherwise the Encryption bit is tested. For
                                                             // example, if ChainNodes includes Encryption, the
                                                             // masked value is non-zero and Encrypted becomes
                                                             // true.
                                                             _Data.Encrypted = (_Data.VerifiedObjInfo.RevInfo.StorageInfo != null)
                                                                               &&
                                                                               ((_Data.VerifiedObjInfo.RevInfo.StorageInfo.
                                                                                     ChainNodes &
                                                                                 TalreRix.SharedTypes.Storage.StorageChainNodes.
                                                                                     Encryption) != 0);

                                                             // LoadContent runs last, after both VerifiedObjInfo
                                                             // and Encrypted have been set.
                                                             _Content.LoadContent();
                                                         });
        }
    }
}
