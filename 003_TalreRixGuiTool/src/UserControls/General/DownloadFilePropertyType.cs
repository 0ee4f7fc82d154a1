/*
 * Kinds of file reference, tree id or path, with Unknown as zero.
 */
using TalreRix.GuiTool.Engine;

namespace TalreRix.GuiTool.UserControls.General
{
    public enum DownloadFilePropertyType
    {
        Unknown = 0,
        TreeId = 1,
        Path = 2
    }
}
