using System;
using System.IO;
using System.Linq;
using CloudBLL.BLL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedTypes.Storage;

namespace TalreRix.RepositoryBLL.RepoSections
{
	/// <summary>
	/// The header section of a backup file. PassPhrase holds the hash of the passphrase the
	/// revisions are encrypted with, so a wrong one is refused before anything is decrypted.
	/// </summary>
	[Serializable]
	public class StorageInfo : TransStorageInfo
	{
		public bool IsEncrypted
		{
			get { return (ChainNodes & StorageChainNodes.Encryption) != 0; }
		}

		public static byte[] GetHashOfPassphrase(string passphrase)
		{
			return Cryptography.GetMd5HashBytes(passphrase);
		}

		public static bool IsValidPassphrase(string passphrase, byte[] passphraseHash)
		{
			return GetHashOfPassphrase(passphrase ?? string.Empty).SequenceEqual(passphraseHash ?? new byte[0]);
		}

		/// <summary>
		/// Throws WrongPassphraseException unless the passphrase opens this file's revisions; a
		/// file not encrypted takes any.
		/// </summary>
		public void CheckPassphrase(string passphrase)
		{
			if (IsEncrypted && (string.IsNullOrEmpty(passphrase) || !IsValidPassphrase(passphrase, PassPhrase)))
				throw new WrongPassphraseException();
		}

		public void Write(BinaryWriter writer)
		{
			writer.Write(Instance ?? string.Empty);
			writer.Write(Database ?? string.Empty);
			writer.Write((int)ChainNodes);
			writer.Write(SingleRevisionInFile);
			writer.Write(PassPhrase.Length);
			writer.Write(PassPhrase);
		}

		public static StorageInfo Read(BinaryReader reader)
		{
			return new StorageInfo
			{
				Instance = reader.ReadString(),
				Database = reader.ReadString(),
				ChainNodes = (StorageChainNodes)reader.ReadInt32(),
				SingleRevisionInFile = reader.ReadBoolean(),
				PassPhrase = reader.ReadBytes(reader.ReadInt32())
			};
		}
	}
}
