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
		/// A folder of a Windows path and a name below it, joined by one backslash.
		/// </summary>
		public static string CombinePath(string folder, string name)
		{
			return string.IsNullOrEmpty(folder) ? name : folder.TrimEnd('\\') + "\\" + name;
		}
	}
}
