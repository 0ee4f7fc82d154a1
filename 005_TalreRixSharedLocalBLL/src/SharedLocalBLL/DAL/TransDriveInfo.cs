using System;
using System.IO;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A drive of the agent's computer.
	/// </summary>
	[Serializable]
	public class TransDriveInfo
	{
		public string Name;

		public DriveType Type;
	}
}
