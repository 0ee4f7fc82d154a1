/*
 * A serializable sender enum whose only value is Application.
 */
using System;

namespace TalreRix.ErrorReporter
{
	[Serializable]
	public enum SenderType
	{
		Application
	}
}
