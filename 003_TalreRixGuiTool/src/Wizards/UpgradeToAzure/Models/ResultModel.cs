/*
 * Last page of the upgrade wizard, reporting the outcome held in the shared UpgrageToAzureData.
 * Title and body text use the same precedence: IsAlreadyUpdated comes first, then a non-empty
 * ErrorMessage, then success. A set error is therefore not reported when the account was already
 * up to date. The page has no next or previous key, hides Back and Cancel, and relabels Next as
 * Close.
 */
using System.Diagnostics.CodeAnalysis;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.UpgradeToAzure.Models
{
    internal class ResultModel : WizardPageBaseModel
    {
        private readonly UpgrageToAzureData _Data;
        private readonly SimpleTextPage _Content;

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "TalreRix.GuiTool.Wizards.Views.SimpleCheckboxPage.#ctor()")]
        public ResultModel(UpgrageToAzureData data, SimpleTextPage content) : base(content)
        {
            _Data = data;
            _Content = content;
        }

        public override string Title
        {
            get
            {
                if (_Data.IsAlreadyUpdated)
                    return "Your account is up to date";

                if (!string.IsNullOrEmpty(_Data.ErrorMessage))
                    return "Upgrade failed";

                return "Upgrade success";
            }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override int Key
        {
            get { return WizardPage.Finish.GetHashCode(); }
        }

        public override int PrevPageKey
        {
            // -1 is the value these page models use when no page precedes or follows.
            get { return -1; }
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

        public override string ButtonNextText
        {
            // In Windows Forms button text the ampersand marks C as the keyboard access key.
            get { return "&Close"; }
        }

        public override void Load(IWizardInformer informer)
        {
            string sText;
            if (_Data.IsAlreadyUpdated)
            {
                sText = "Your account is already upgraded.";
            }
            else if (!string.IsNullOrEmpty(_Data.ErrorMessage))
            {
                sText = "\r\nAn error occurred while upgrading your account. Please try again later.\r\n\r\nError: 0x0023456";

            }else
            {
                sText = "Your account has been successfully upgraded.";
            }


            // The text is built from the flags as they stand at load time, so earlier pages have
            // to set them before the wizard moves here.
            _Content.UpdateView(sText);
           base.Load(informer);
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
