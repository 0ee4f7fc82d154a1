/*
 * Start, progress and finish steps of the post-download verification wizard.
 */
using System;

namespace TalreRix.GuiTool.Wizards.VerifyAfterDownload
{
    enum WizardStep
    {
        Start,
        Progress,
        Finish,
    }
}
