using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An upload location as a location item of an upload page packs it.
	/// </summary>
	[Serializable]
	public class Schedule2UploadLocationInfo
	{
		public int LocationId;
	}
}
