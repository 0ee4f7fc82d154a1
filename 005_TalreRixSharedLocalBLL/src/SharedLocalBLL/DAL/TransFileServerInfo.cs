using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// An agent of the account whose files the cloud's file storage holds.
	/// </summary>
	[Serializable]
	public class TransFileServerInfo
	{
		public string AgentId;
		public string DisplayName;

		public override string ToString()
		{
			return DisplayName;
		}
	}
}
