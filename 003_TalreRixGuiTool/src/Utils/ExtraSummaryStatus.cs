/*
 * Summary statuses with explicit values, from Waiting at zero to Success at four.
 */
namespace TalreRix.GuiTool.Utils
{
    enum ExtraSummaryStatus
    {
        Waiting = 0,
        Error = 1,
        Unknown = 2,
        Warning = 3,
        Success = 4
    }
}
