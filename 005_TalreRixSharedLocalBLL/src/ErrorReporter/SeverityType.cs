/*
 * A serializable severity enum whose only value is Error.
 */
using System;

namespace TalreRix.ErrorReporter
{
	[Serializable]
	public enum SeverityType
	{
		Error
	}
}
