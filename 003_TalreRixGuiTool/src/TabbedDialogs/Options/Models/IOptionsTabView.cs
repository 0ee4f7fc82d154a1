/*
 * Lets an options tab view redraw itself from an OptionsFormData object.
 */
namespace TalreRix.GuiTool.TabbedDialogs.Options.Models
{
    interface IOptionsTabView
    {
        void UpdateView(OptionsFormData data);
    }
}
