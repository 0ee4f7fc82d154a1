using System;

namespace TalreRix.RepositoryBLL.Utils
{
	/// <summary>
	/// A backup file's revisions were encrypted with another passphrase than the one given.
	/// </summary>
	[Serializable]
	public class WrongPassphraseException : KnownException
	{
		public WrongPassphraseException()
			: base("The passphrase is wrong: the backup file is encrypted with another passphrase.")
		{
		}

		protected WrongPassphraseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
