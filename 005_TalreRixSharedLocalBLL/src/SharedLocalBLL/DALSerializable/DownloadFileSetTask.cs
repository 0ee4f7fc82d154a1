using System;
using System.Linq;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// A download of backed-up files: the items (tree ids of the cloud's file tree) of the agent
	/// that uploaded them, into their original paths or into TargetFolder, where each keeps its
	/// path below TruncatedPath.
	/// </summary>
	[Serializable]
	public class DownloadFileSetTask
	{
		public Guid AgentId;
		public string[] ItemIds;
		public DownloadFilesVersionType VersionType;
		public DateTime PointInTime;
		public string Passphrase;
		public string TargetFolder;
		public string TruncatedPath;
		public bool RestoreToOriginalPaths;
		public OverwriteFilesVariant OverwriteFilesMode;
		public int CheckedFiles;
		public int CheckedFolders;
		public DownloadFileSetTaskStatus Status;
		public string Error;

		/// <summary>
		/// The deepest folder holding all the paths ('\\' separated), with no separator at its
		/// end: "C:\\Data" for "C:\\Data\\a.txt" and "C:\\Data\\Docs".
		/// </summary>
		public static string GetCommonAncestor(string[] paths)
		{
			string[] common = null;
			foreach (var path in paths ?? new string[0])
			{
				var parent = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
				parent = parent.Take(parent.Length - 1).ToArray();
				if (common == null)
					common = parent;
				else
					common = common.Take(common.Zip(parent, (a, b) => a == b).TakeWhile(x => x).Count()).ToArray();
			}
			return common == null ? string.Empty : string.Join("\\", common);
		}
	}
}
