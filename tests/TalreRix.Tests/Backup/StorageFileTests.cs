/*
 * Checks StorageFile, which keeps one database's backup revisions in a single file. Add always
 * builds a header for database Sales and returns the number of bytes that AddRevision reports as
 * stored; Revision makes a SmallRevInfo with a fresh Guid. The main test creates a compressed,
 * encrypted file and appends to it, reads its info, and extracts each revision; it then checks
 * refusals for a wrong passphrase and for another database, and finally replaces the file. The
 * second test tells a missing file apart from one that is not a backup. Each instance works in its
 * own temp folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedTypes.Storage;
using TalreRix.StorageSharedTypes;
using Xunit;

namespace TalreRix.Tests.Backup
{
	/// <summary>
	/// The backup file: revisions appended to it or replacing it, compressed and encrypted as its
	/// header says, and read back only with its passphrase.
	/// </summary>
	public class StorageFileTests : IDisposable
	{
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-storagefile-tests-" + Guid.NewGuid());

		public StorageFileTests()
		{
			Directory.CreateDirectory(_Folder);
		}

		public void Dispose()
		{
			Directory.Delete(_Folder, true);
		}

		static long Add(string file, bool overwrite, StorageChainNodes chainNodes, string passphrase, SmallRevInfo revision, byte[] backup)
		{
			// The header passed in applies only when the file is created or replaced; appending
			// keeps the file's existing header, as the main test shows.
			var header = new StorageInfo { Instance = "host,1433", Database = "Sales", ChainNodes = chainNodes };
			return StorageFile.AddRevision(file, overwrite, header, passphrase, revision, backup);
		}

		static SmallRevInfo Revision(RevBackupType type)
		{
			return new SmallRevInfo { RevisionGuid = Guid.NewGuid(), DateCreatedUtc = DateTime.UtcNow, BackupType = type, StorageType = RevStorageType.Fs };
		}

		[Fact]
		public void RevisionsAreAppendedOrReplacedAndOpenOnlyWithThePassphrase()
		{
			string file = Path.Combine(_Folder, "sales.talrerix");
			// 10000 copies of one byte compress well, which makes the stored size smaller than the
			// input; the 3000 diff bytes cycle through 0 to 255, because the cast to byte wraps.
			byte[] full = Enumerable.Repeat((byte)'a', 10000).ToArray();
			byte[] diff = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
			var first = Revision(RevBackupType.Full);
			var second = Revision(RevBackupType.Differential);
			long stored = Add(file, false, StorageChainNodes.Compression | StorageChainNodes.Encryption, "secret", first, full);
			Assert.True(stored < full.Length);
			// Appended: the file's own header decides how it is stored.
			Add(file, false, StorageChainNodes.None, "secret", second, diff);

			RevFileInfo info = StorageFile.ReadInfo(file);
			Assert.True(info.FileExists);
			Assert.Equal("Sales", info.StorageInfo.Database);
			Assert.Equal(StorageChainNodes.Compression | StorageChainNodes.Encryption, info.StorageInfo.ChainNodes);
			// IdInFile counts from 1 in the order revisions were added, and BackupSize is the
			// original length (10000 and 3000), not the smaller stored size.
			Assert.Equal(new[] { first.RevisionGuid, second.RevisionGuid }, info.Revisions.Select(r => r.RevisionGuid));
			Assert.Equal(new[] { 1, 2 }, info.Revisions.Select(r => r.IdInFile));
			Assert.Equal(new long[] { full.Length, diff.Length }, info.Revisions.Select(r => r.BackupSize));
			Assert.True(StorageInfo.IsValidPassphrase("secret", info.StorageInfo.PassPhrase));
			Assert.Equal(diff, StorageFile.ExtractRevision(file, second.RevisionGuid, "secret"));
			Assert.Equal(full, StorageFile.ExtractRevision(file, first.RevisionGuid, "secret"));

			// A wrong passphrase reads nothing and adds nothing.
			Assert.Throws<WrongPassphraseException>(() => StorageFile.ExtractRevision(file, first.RevisionGuid, "Secret"));
			// Appending to an encrypted file with a null passphrase is refused, and the count
			// below shows the file still holds its two revisions.
			Assert.Throws<WrongPassphraseException>(() => Add(file, false, StorageChainNodes.None, null, Revision(RevBackupType.Full), full));
			Assert.Equal(2, StorageFile.ReadInfo(file).Revisions.Length);
			// Another database's revisions go to another file.
			var other = new StorageInfo { Database = "HR", ChainNodes = StorageChainNodes.None };
			// The file's header names Sales, so a revision for HR is refused even with the right
			// passphrase.
			Assert.Contains("holds the backups of database Sales", Assert.Throws<KnownException>(() =>
				StorageFile.AddRevision(file, false, other, "secret", Revision(RevBackupType.Full), full)).Message);

			// Replaced: a plain file of the one revision.
			var third = Revision(RevBackupType.Full);
			// With overwrite the new header applies, and it has no chain nodes, so the stored size
			// equals the 10000 input bytes and the revision extracts with a null passphrase.
			Assert.Equal(full.Length, Add(file, true, StorageChainNodes.None, null, third, full));
			info = StorageFile.ReadInfo(file);
			Assert.Equal(third.RevisionGuid, Assert.Single(info.Revisions).RevisionGuid);
			Assert.Equal(full, StorageFile.ExtractRevision(file, third.RevisionGuid, null));
		}

		[Fact]
		public void AMissingOrForeignFileIsToldApart()
		{
			// A missing file is reported through FileExists being false, while a file with foreign
			// content throws KnownException.
			Assert.False(StorageFile.ReadInfo(Path.Combine(_Folder, "none.talrerix")).FileExists);
			string foreign = Path.Combine(_Folder, "foreign.bak");
			File.WriteAllText(foreign, "not a backup");
			Assert.Contains("is not a backup file", Assert.Throws<KnownException>(() => StorageFile.ReadInfo(foreign)).Message);
			// A new file that asks for encryption with an empty passphrase is refused before any
			// revision is written.
			Assert.Throws<KnownException>(() => Add(Path.Combine(_Folder, "e.talrerix"), false, StorageChainNodes.Encryption, "", Revision(RevBackupType.Full), new byte[1]));
		}
	}
}
