using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The answer of an agent call: an empty Error means success.
	/// </summary>
	[Serializable]
	public class ServiceQueryResult
	{
		public string Error;

		public ServiceFailReason FailReason;
	}
}
