/*
 * Storage modes stored as byte; zero, the default, is Unknown.
 */
namespace CloudBLL.BLL
{
    public enum RevStorageType : byte
    {
        Unknown = 0,
        AllFragments = 1,
        ChangedFragments = 2,
        Stream = 3
    }
}
