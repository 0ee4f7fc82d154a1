/*
 * Fixed integer codes for interval lengths; zero, the default, is Unknown.
 */
namespace CloudBLL.BLL
{
    public enum QuotaSizeType
    {
        Unknown = 0,
        Hour = 1,
        Day = 2,
        Month = 3,
        HalfHour = 4,
        FiveMinutes = 5, 
        ThreeHours = 6
    }
}
