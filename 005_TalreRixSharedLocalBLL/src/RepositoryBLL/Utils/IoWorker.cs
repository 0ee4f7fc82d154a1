using System.IO;

namespace TalreRix.RepositoryBLL.Utils
{
	public static class IoWorker
	{
		/// <summary>
		/// A missing file is not an error.
		/// </summary>
		public static void DeleteFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				File.SetAttributes(fileName, FileAttributes.Normal);
				File.Delete(fileName);
			}
		}

		/// <summary>
		/// A rooted path of valid characters (the Download Manager walks up a target's folders).
		/// </summary>
		public static bool IsValidFolderPath(string path)
		{
			return !string.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path);
		}

		/// <summary>
		/// A folder of a Windows path and a name below it, joined by one backslash.
		/// </summary>
		public static string CombinePath(string folder, string name)
		{
			return string.IsNullOrEmpty(folder) ? name : folder.TrimEnd('\\') + "\\" + name;
		}
	}
}
