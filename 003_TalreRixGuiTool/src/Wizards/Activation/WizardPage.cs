/*
 * Activation wizard pages, covering account activation, password restore, registration and a
 * failure page, numbered from zero in declaration order.
 */
namespace TalreRix.GuiTool.Wizards.Activation
{
    internal enum WizardPage
    {
        LoadSettings,
        HasAccountOrNot,
        ActivateAccount,
        Success,
        RestorePassword,
        RestorePasswordInstruction,
        RegisterOrJustActivate,
        RegisterAccount,
        JustActivateConfirmation,
        FailPage
    }
}
