/*
 * The converter wizard's two pages, numbered from one, so zero names none.
 */
using System;

namespace TalreRix.GuiTool.Wizards.Converter
{
    enum WizardPage
    {
        Configure = 1,
        ProgressAndResult = 2
    }
}
