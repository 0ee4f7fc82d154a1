using System;

namespace PublicServiceForAgent
{
	/// <summary>
	/// A storage region as the public web service answers it (the fields of UMS.SharedTypes').
	/// </summary>
	[Serializable]
	public class StorageInfo : UMS.SharedTypes.StorageInfo
	{
	}
}
