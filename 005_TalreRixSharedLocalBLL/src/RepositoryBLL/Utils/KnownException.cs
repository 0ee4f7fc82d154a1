using System;

namespace TalreRix.RepositoryBLL.Utils
{
	/// <summary>
	/// An error whose message is meant for the user as it stands, with no report or stack trace.
	/// </summary>
	[Serializable]
	public class KnownException : Exception
	{
		public KnownException(string message)
			: base(message)
		{
		}

		protected KnownException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public string GetMessageForSystemLog()
		{
			return Message;
		}
	}
}
