using TalreRix.GuiTool.Wizards.Backup.PageView;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Backup.Models
{
    /// <summary>
    /// What the backup will do; Finish has the agent run it, and its error keeps the wizard open.
    /// </summary>
    internal class SummaryPageModel : WizardPageBaseModel
    {
        private readonly BackupWizardData _Data;
        private readonly SummaryPageView _View;

        public SummaryPageModel(BackupWizardData data, SummaryPageView view)
            : base(view)
        {
            _Data = data;
            _View = view;
        }

        public override string Title { get { return "Summary"; } }
        public override string Description { get { return "Check the backup's settings and click Finish to start it."; } }
        public override int Key { get { return WizardPage.Summary.GetHashCode(); } }
        public override int PrevPageKey { get { return WizardPage.UploadOptions.GetHashCode(); } }
        public override int NextPageKey { get { return -1; } }
        public override string ButtonNextText { get { return "&Finish"; } }

        public override void Load(IWizardInformer informer)
        {
            _View.DisplaySummaryInfo();
            base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }

        public override bool HasAction { get { return true; } }

        /// <summary>
        /// The agent answers when the backup has ended: the call waits off the window's thread,
        /// behind the progress splash, and the wizard ends once it succeeded.
        /// </summary>
        public override bool ExecuteAction(IWizardInformer informer)
        {
            ServiceQueryResult result = null;
            WizardModel.ExecuteAndMove(informer, this, () =>
            {
                result = _Data.RunBackup();
                _View.AfterBackup(informer, result);
            }, () => string.IsNullOrEmpty(result.Error) ? NextPageKey : Key);
            return false;
        }
    }
}
