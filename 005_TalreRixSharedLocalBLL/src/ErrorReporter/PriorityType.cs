/*
 * A serializable priority enum whose only value is Normal.
 */
using System;

namespace TalreRix.ErrorReporter
{
	[Serializable]
	public enum PriorityType
	{
		Normal
	}
}
