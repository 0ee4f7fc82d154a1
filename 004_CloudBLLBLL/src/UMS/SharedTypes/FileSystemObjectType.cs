/*
 * Distinguishes files from folders; zero, the default, is Unknown.
 */
namespace UMS.SharedTypes
{
    public enum FileSystemObjectType
    {
        Unknown = 0,
        File = 1,
        Folder = 2
    }
}
