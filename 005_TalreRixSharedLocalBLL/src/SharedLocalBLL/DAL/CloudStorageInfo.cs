using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A storage region of the cloud, with the speeds measured to it (0 while untested).
	/// </summary>
	[Serializable]
	public class CloudStorageInfo
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public bool IsSelected { get; set; }

		public int UploadSpeed { get; set; }

		public int DownloadSpeed { get; set; }

		public bool WasTested { get; set; }

		public CloudStorageInfo()
		{
		}

		public CloudStorageInfo(int id, string name, bool isSelected, int uploadSpeed, int downloadSpeed)
		{
			Id = id;
			Name = name;
			IsSelected = isSelected;
			UploadSpeed = uploadSpeed;
			DownloadSpeed = downloadSpeed;
		}

		/// <summary>
		/// A list of regions (the Options' Cloud Storage combo) shows its name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
