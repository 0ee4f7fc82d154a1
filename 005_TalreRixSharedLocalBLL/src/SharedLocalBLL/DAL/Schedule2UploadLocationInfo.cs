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

		/// <summary>
		/// The copies on the location expire after ExpireLength days, or (ExpireInDays false) once
		/// ExpireLength newer full backups are there; 0 keeps them (Rev2UploadLocations' columns).
		/// </summary>
		public bool ExpireInDays = true;
		public int ExpireLength;
	}
}
