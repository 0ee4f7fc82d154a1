/*
 * Serializable failure reasons. None is first, so it is the enum's default value 0.
 */
using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	[Serializable]
	public enum ServiceFailReason
	{
		None,
		Other,
		ServerUnavailable,
		ServerErrorType2
	}
}
