namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// Which version of each file is downloaded: the newest, or the newest uploaded by a point
	/// in time.
	/// </summary>
	public enum DownloadFilesVersionType
	{
		Latest,
		PointInTime
	}
}
