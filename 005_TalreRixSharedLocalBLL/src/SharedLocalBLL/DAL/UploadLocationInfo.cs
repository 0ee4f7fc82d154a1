using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An upload location the agent knows, its settings as XML.
	/// </summary>
	[Serializable]
	public class UploadLocationInfo
	{
		public int Id;
		public UploadStorageType Type;
		public string XmlParameters;
	}
}
