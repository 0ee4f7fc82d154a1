/*
 * Pairs a location id with its upload storage type.
 */
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards
{
    public class SmallLocationInfo
    {
        public int LocationId;
        public UploadStorageType LocationType;
    }
}
