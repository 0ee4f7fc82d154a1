using System;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Event data that is one value.
	/// </summary>
	public class Args<T> : EventArgs
	{
		public readonly T Value;

		public Args(T value)
		{
			Value = value;
		}
	}
}
