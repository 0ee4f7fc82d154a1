using System;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// An upload location as a backup wizard offers it: the agent's location, and whether the
	/// backup's revision is queued for it.
	/// </summary>
	[Serializable]
	public abstract class BaseUploadTaskInfo
	{
		public int LocationId;
		public CommonStatus Status;

		/// <summary>
		/// The expiration period chosen for the copies on the location (as Schedule2UploadLocationInfo
		/// holds it); 0 keeps them.
		/// </summary>
		public bool ExpireInDays = true;
		public int ExpireLength;

		/// <summary>
		/// The location as the agent keeps it (its XmlParameters).
		/// </summary>
		public UploadLocationInfo StorageInfo;

		/// <summary>
		/// The location's line of a backup's summary.
		/// </summary>
		public abstract string GetSummary();

		/// <summary>
		/// The wizard's entry for the agent's location, not used until the user chooses it; null
		/// for a kind of location the wizard doesn't offer.
		/// </summary>
		public static BaseUploadTaskInfo CreateDataForBackupWizard(UploadLocationInfo location)
		{
			BaseUploadTaskInfo task;
			switch (location.Type)
			{
				case UploadStorageType.Ftp:
					task = new FtpUploadTaskInfo();
					break;
				case UploadStorageType.SqlCloud:
					task = new SqlCloudTaskInfo();
					break;
				default:
					return null;
			}
			task.LocationId = location.Id;
			task.StorageInfo = location;
			task.Status = CommonStatus.Inactive;
			return task;
		}
	}
}
