using System;
using System.IO;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A drive of the agent's machine (a mount point under Mono).
	/// </summary>
	[Serializable]
	public class TransDriveInfo
	{
		public string Name;
		public DriveType Type;
	}
}
