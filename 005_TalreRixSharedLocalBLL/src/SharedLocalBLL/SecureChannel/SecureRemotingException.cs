using System;
using System.Runtime.Serialization;

namespace TalreRix.SharedLocalBLL.SecureChannel
{
	/// <summary>
	/// The secure channel to an agent could not be set up; the registration shows such an agent
	/// as not accessible.
	/// </summary>
	[Serializable]
	public class SecureRemotingException : Exception
	{
		public SecureRemotingException(string message)
			: base(message)
		{
		}

		protected SecureRemotingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
