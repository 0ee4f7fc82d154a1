using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The speeds measured to a storage region.
	/// </summary>
	[Serializable]
	public class StorageSpeedTestResult
	{
		public int UploadSpeed;

		public int DownloadSpeed;
	}
}
