using System;
using System.IO;

namespace TalreRix.RepositoryBLL
{
	/// <summary>
	/// Where the programs keep their data and logs, and their version. The data folder is
	/// TALRERIX_DATA when that variable is set, else TalreRix under the user's local application
	/// data, so it is writable without root.
	/// </summary>
	public static class AppInfo
	{
		public const string DataFolderVariable = "TALRERIX_DATA";

		public static string AppDataLocal
		{
			get
			{
				var folder = Environment.GetEnvironmentVariable(DataFolderVariable);
				if (string.IsNullOrEmpty(folder))
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TalreRix");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		public static string AppLogFolder
		{
			get { return Path.Combine(AppDataLocal, "Logs"); }
		}

		public static string Version
		{
			get { return typeof(AppInfo).Assembly.GetName().Version.ToString(); }
		}

		/// <summary>
		/// The backup file's extension (StorageFile.Extension).
		/// </summary>
		public const string Extension = StorageFile.Extension;

		/// <summary>
		/// Where the GUI's own restores and conversions log.
		/// </summary>
		public static string ConsoleLogFolder
		{
			get { return Path.Combine(GuiToolWorkFolder, "Logs"); }
		}

		/// <summary>
		/// The GUI tool's own files (window layout, agent list), created on first use.
		/// </summary>
		public static string GuiToolWorkFolder
		{
			get
			{
				var folder = Path.Combine(AppDataLocal, "GuiTool");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}
	}
}
