using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// How a dashboard banner is shown.
	/// </summary>
	[Serializable]
	public enum BannerSeverity
	{
		Info = 0,
		Warning = 1
	}
}
