using System;
using TalreRix.SharedTypes.Storage;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A backup file's header as it crosses the channel: whose backups it holds, how they are
	/// stored, and the hash of the passphrase they are encrypted with (empty when they are not).
	/// </summary>
	[Serializable]
	public class TransStorageInfo
	{
		public string Instance;
		public string Database;
		public StorageChainNodes ChainNodes;
		/// <summary>
		/// A file that holds one revision only; the backup files this program writes hold many.
		/// </summary>
		public bool SingleRevisionInFile;
		public byte[] PassPhrase;
	}
}
