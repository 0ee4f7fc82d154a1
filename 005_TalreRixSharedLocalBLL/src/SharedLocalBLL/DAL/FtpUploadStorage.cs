using System;
using System.Xml.Serialization;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An FTP server the agent uploads revisions to: its address, the folder the files go into and
	/// the login.
	/// </summary>
	[Serializable]
	public class FtpUploadStorage : BaseUploadStorage
	{
		public string Host;
		public int Port = 21;
		public string Folder;
		public string Login;
		public string Password;

		[XmlIgnore]
		public override UploadStorageType Type
		{
			get { return UploadStorageType.Ftp; }
		}

		/// <summary>
		/// ftp://host:port/folder/ with the folder's slashes trimmed.
		/// </summary>
		public string GetFolderUrl()
		{
			string folder = (Folder ?? string.Empty).Trim('/', '\\');
			return string.Format("ftp://{0}:{1}/{2}", Host, Port, folder.Length == 0 ? string.Empty : folder + "/");
		}

		public static FtpUploadStorage FromXml(string xml)
		{
			return string.IsNullOrEmpty(xml) ? new FtpUploadStorage() : XmlText.FromXml<FtpUploadStorage>(xml);
		}

		protected override string ToXml()
		{
			return XmlText.ToXml(this);
		}
	}
}
