/*
 * Page models for the last two steps of the verify-after-download wizard. The progress page starts
 * ValidateRevision through WizardModel.ExecuteSomeAction and, when that returns, moves to the
 * finish page by invoking MovePageNext. Because Next and Back are hidden, the wizard leaves the
 * progress page only by that automatic move or by cancelling. The finish page loads its content
 * and offers only Close.
 */
using System.Threading;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.VerifyAfterDownload;
using TalreRix.GuiTool.Utils;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    internal class FinishPageModel : WizardPageBaseModel
    {
        private VerifyAfterDownloadData _Data;
        private FinishPage _Content;

        public override string Title
        {
            get { return "Verification completed"; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override string ButtonNextText
        {
            get { return "Close"; }
        }

        public override int Key
        {
            get { return WizardStep.Finish.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            // Back is hidden on this page, so this link to the progress page is not offered as a
            // button.
            get { return WizardStep.Progress.GetHashCode(); ; }
        }

        public override int NextPageKey
        {
            get { return -1; }
        }

        public override bool ButtonBackVisible
        {
            get { return false; }
        }

        public override bool ButtonCancelVisible
        {
            get { return false; }
        }

        public FinishPageModel(VerifyAfterDownloadData data, FinishPage content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

         public override void Load(IWizardInformer informer)
        {
            _Content.LoadContent();
            base.Load(informer);
        }
    }

    internal class ProgressPageModel : WizardPageBaseModel
    {
        private VerifyAfterDownloadData _Data;
        private ProgressPage _Content;

        public override string Title
        {
            get { return "Verification in progress..."; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override int Key
        {
            get { return WizardStep.Progress.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            get { return WizardStep.Start.GetHashCode(); ; }
        }

        public override int NextPageKey
        {
            get { return WizardStep.Finish.GetHashCode(); }
        }

        public override bool ButtonBackVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Hidden because the move to the finish page is made from the verification delegate, not
        /// by the user.
        /// </summary>
        public override bool ButtonNextVisible
        {
            get { return false; }
        }

        public ProgressPageModel(VerifyAfterDownloadData data, ProgressPage content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

        public override void Load(IWizardInformer informer)
        {
            // Content is loaded before the verification starts, so the view is ready while the
            // check runs.
            _Content.LoadContent();

            WizardModel.ExecuteSomeAction(new ThreadStart(delegate ()
            {
                _Data.ValidateRevision();

                // Navigation goes through ThreadGuiWorker.Invoke on ParentForm, the same way the
                // other pages update views from load code. It comes after ValidateRevision, so
                // ErrorMessage is already set when the finish page loads.
                ThreadGuiWorker.Invoke(ParentForm, () => { WizardModel.MovePageNext(informer); });
            }));

            base.Load(informer);
        }
    }
}
