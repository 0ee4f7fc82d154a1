using System.IO;
using System.Text.RegularExpressions;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// A path the GUI's remote file-system dialogs build (a drive, then '\'-separated folders) as
	/// the agent's file system takes it: where '/' separates folders, '\' becomes '/' and
	/// doubled separators one ("/\tmp\x" is "/tmp/x").
	/// </summary>
	public static class AgentPath
	{
		public static string Normalize(string path)
		{
			if (string.IsNullOrEmpty(path) || Path.DirectorySeparatorChar != '/')
				return path;
			return Regex.Replace(path.Replace('\\', '/'), "/{2,}", "/");
		}
	}
}
