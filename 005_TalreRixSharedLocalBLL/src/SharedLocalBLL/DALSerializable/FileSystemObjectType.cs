/*
 * Tells whether a file-system entry is a file or a directory.
 */
namespace TalreRix.SharedLocalBLL.DALSerializable
{
	public enum FileSystemObjectType
	{
		File,
		Directory
	}
}
