using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The answer of an agent call that returns a value.
	/// </summary>
	[Serializable]
	public class ServiceQueryResult<T> : ServiceQueryResult
	{
		public T Value;
	}
}
