/*
 * Pages of the public site; Pricing is the only one.
 */
namespace TalreRix.GuiTool.Utils
{
    public enum PublicSitePage
    {
        Pricing
    }
}
