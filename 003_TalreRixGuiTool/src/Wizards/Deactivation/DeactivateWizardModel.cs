/*
 * Builds the deactivation wizard's two pages, a preparation page and a result page, which share
 * one DeactivateWizardData instance and are stored in Pages under each page's Key.
 */
using TalreRix.GuiTool.Wizards.Deactivation.Models;
using TalreRix.GuiTool.Wizards.Deactivation.Views;
using TalreRix.GuiTool.Wizards.Deactivation;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Deactivation
{
    internal class DeactivateWizardModel : WizardModelBase
    {
        private readonly DeactivateWizardData _Data;

        public DeactivateWizardModel(DeactivateWizardData data)
        {
            _Data = data;
        }

        protected override void FillPages()
        {
            // Cleared first so that filling again does not add a second entry under an existing
            // key.
            Pages.Clear();

            WizardPageBaseModel P = new PrepareModel(_Data, new PrepareView(_Data));
            Pages.Add(P.Key, P);

            P = new ResultModel(_Data, new SimpleTextPage());
            Pages.Add(P.Key, P);
        }
    }
}
