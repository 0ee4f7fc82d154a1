using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// What the revision details dialog shows of a backup file: the revision the agent backed
	/// up into it, or null when the agent holds no such revision.
	/// </summary>
	[Serializable]
	public class RevViewDetailsInfo
	{
		public string FileName;
		public TransRevisionInfo Revision;
	}
}
