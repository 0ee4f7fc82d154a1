using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Models;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Backup.Models
{
    /// <summary>
    /// The upload locations the backup's revision is queued for.
    /// </summary>
    internal class UploadOptionsPageModel : BaseUploadPageModel
    {
        public UploadOptionsPageModel(BackupWizardData data, UploadPageView view)
            : base(data, view)
        {
        }

        public override int Key { get { return WizardPage.UploadOptions.GetHashCode(); } }
        public override int PrevPageKey { get { return WizardPage.BackupOptions.GetHashCode(); } }
        public override int NextPageKey { get { return WizardPage.Summary.GetHashCode(); } }

        /// <summary>
        /// BaseUploadPageModel's Load fills the view but leaves it hidden, as every page's content
        /// starts; it is shown on the window's thread, Load running off it.
        /// </summary>
        public override void Load(IWizardInformer informer)
        {
            base.Load(informer);
            ThreadGuiWorker.Invoke(Content.ParentForm, () => Content.Visible = true);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return ValidateBody(informer);
        }
    }
}
