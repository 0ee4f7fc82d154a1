using System;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.RegisterSqlServer.Models
{
    /// <summary>
    /// A registration step the user agrees to with a check box.
    /// </summary>
    internal abstract class CheckboxStepModel : RegistrationStepModel
    {
        protected readonly SimpleCheckboxPage View;

        protected CheckboxStepModel(RegisterSqlServerWizardData data, SimpleCheckboxPage content)
            : base(data, content)
        {
            View = content;
            View.CheckboxChecked += View_CheckboxChecked;
        }

        private void View_CheckboxChecked(object sender, EventArgs e)
        {
            var informer = GetInformer();
            if (informer != null)
                informer.UpdateNavigations();
        }

        /// <summary>
        /// Next waits for the box, unless the step may be skipped.
        /// </summary>
        public override bool ButtonNextEnabled
        {
            get { return View.CheckboxValue || CanSkip; }
        }

        protected virtual bool CanSkip
        {
            get { return false; }
        }

        public override bool Validate(IWizardInformer informer)
        {
            return true;
        }
    }
}
