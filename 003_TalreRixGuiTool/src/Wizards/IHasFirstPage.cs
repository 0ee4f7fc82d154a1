/*
 * Lets a wizard state the index of the page it starts on.
 */
namespace TalreRix.GuiTool.Wizards
{
    public interface IHasFirstPage
    {
        int FirstPageIndex { get; }
    }
}
