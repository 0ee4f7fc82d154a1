using System;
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
		/// Empty when the folder can be created: its nearest existing parent is a folder, which
		/// this process may write when checkAccess is set (a folder is made there and removed);
		/// else why not. Nothing is left created.
		/// </summary>
		public static string CanCreateFolder(string folder, bool checkAccess)
		{
			try
			{
				string parent = Path.GetFullPath(folder);
				while (!Directory.Exists(parent))
				{
					if (File.Exists(parent))
						return string.Format("{0} is a file, not a folder.", parent);
					parent = Path.GetDirectoryName(parent);
					if (parent == null)
						return string.Format("The drive of {0} does not exist.", folder);
				}
				if (checkAccess)
				{
					string probe = Path.Combine(parent, Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(probe);
					Directory.Delete(probe);
				}
				return string.Empty;
			}
			catch (Exception ex)
			{
				return ex.Message;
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
