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
	}
}
