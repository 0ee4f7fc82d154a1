using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An upload location's settings, read from and packed into the agent's UploadLocationInfo;
	/// a type this program does not know stays Unknown.
	/// </summary>
	[Serializable]
	public class BaseUploadStorage
	{
		public int Id;

		public virtual UploadStorageType Type
		{
			get { return UploadStorageType.Unknown; }
		}

		public static BaseUploadStorage CreateFrom(int id, UploadStorageType type, string xmlParameters)
		{
			BaseUploadStorage storage = type == UploadStorageType.Ftp ? FtpUploadStorage.FromXml(xmlParameters) : new BaseUploadStorage();
			storage.Id = id;
			return storage;
		}

		public UploadLocationInfo PackInfo()
		{
			return new UploadLocationInfo { Id = Id, Type = Type, XmlParameters = ToXml() };
		}

		protected virtual string ToXml()
		{
			return null;
		}
	}
}
