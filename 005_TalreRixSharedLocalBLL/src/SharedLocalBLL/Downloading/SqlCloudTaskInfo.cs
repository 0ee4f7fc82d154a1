using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// An upload to the web storage; EncryptOnFly encrypts it there with its own passphrase.
	/// </summary>
	[Serializable]
	public class SqlCloudTaskInfo : BaseUploadTaskInfo
	{
		public bool EncryptOnFly;
		public string Passphrase;

		public override string GetSummary()
		{
			return "Upload to the SQL Cloud Backup web storage.";
		}
	}
}
