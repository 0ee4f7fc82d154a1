using System;
using System.Xml.Serialization;

namespace PublicServiceForAgent
{
	/// <summary>
	/// A storage region as the public web service answers it (the fields of UMS.SharedTypes').
	/// It has no XML type name of its own, which would clash with its base's, StorageInfo.
	/// </summary>
	[Serializable]
	[XmlType(AnonymousType = true)]
	public class StorageInfo : UMS.SharedTypes.StorageInfo
	{
	}
}
