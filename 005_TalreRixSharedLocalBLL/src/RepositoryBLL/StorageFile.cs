using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Cryptography = CloudBLL.BLL.Cryptography;
using Ionic.Zlib;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedTypes.Storage;
using TalreRix.StorageSharedTypes;

namespace TalreRix.RepositoryBLL
{
	/// <summary>
	/// The backup file (.talrerix): a mark, the header (StorageInfo) and the revisions one after
	/// another, each its record (guid, date, backup and storage type, backup size, the database
	/// files the backup holds, length in the file) and the SQL Server backup, compressed (zlib) and then encrypted with the passphrase
	/// (Cryptography) where the header's chain nodes say so. All revisions of a file are stored the
	/// same way; an appended revision follows the header, whatever the backup asked.
	/// </summary>
	public static class StorageFile
	{
		public const string Extension = "talrerix";

		private const string Mark = "TalreRix backup file 2";

		/// <summary>
		/// The file's header and revisions, oldest first; FileExists is false for a missing file.
		/// </summary>
		public static RevFileInfo_Restore ReadInfo(string fileName)
		{
			var info = new RevFileInfo_Restore { FileName = fileName, FileExists = File.Exists(fileName) };
			if (!info.FileExists)
				return info;
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				var reader = new BinaryReader(stream, Encoding.UTF8);
				info.StorageInfo = ReadHeader(reader, fileName);
				info.Revisions = ReadRevisions(reader, fileName).ToArray();
			}
			return info;
		}

		/// <summary>
		/// Writes the SQL Server backup as a new revision of the file: into a new file (one that
		/// exists is replaced when overwrite is set) with the given header, or after the revisions
		/// of the file, which must hold the same database and take the passphrase. Sets the
		/// revision's IdInFile and answers its length in the file.
		/// </summary>
		public static long AddRevision(string fileName, bool overwrite, StorageInfo header, string passphrase, SmallRevInfo revision, byte[] backup)
		{
			bool append = !overwrite && File.Exists(fileName);
			using (var stream = new FileStream(fileName, append ? FileMode.Open : FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			{
				var writer = new BinaryWriter(stream, Encoding.UTF8);
				if (append)
				{
					var reader = new BinaryReader(stream, Encoding.UTF8);
					var existing = ReadHeader(reader, fileName);
					if (!string.Equals(existing.Database, header.Database, StringComparison.OrdinalIgnoreCase))
						throw new KnownException(string.Format("The file {0} holds the backups of database {1}, not of {2}.", fileName, existing.Database, header.Database));
					existing.CheckPassphrase(passphrase);
					header = existing;
					revision.IdInFile = ReadRevisions(reader, fileName).Count + 1;
				}
				else
				{
					if (header.IsEncrypted && string.IsNullOrEmpty(passphrase))
						throw new KnownException("An encrypted backup needs a passphrase.");
					header.PassPhrase = header.IsEncrypted ? StorageInfo.GetHashOfPassphrase(passphrase) : new byte[0];
					writer.Write(Mark);
					header.Write(writer);
					revision.IdInFile = 1;
				}
				byte[] data = Pack(backup, header.ChainNodes, passphrase);
				revision.BackupSize = backup.Length;
				WriteRevision(writer, revision, data.Length);
				writer.Write(data);
				writer.Flush();
				return data.Length;
			}
		}

		/// <summary>
		/// The SQL Server backup of the file's revision; an encrypted file's revision needs its
		/// passphrase (WrongPassphraseException otherwise).
		/// </summary>
		public static byte[] ExtractRevision(string fileName, Guid revisionGuid, string passphrase)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				var reader = new BinaryReader(stream, Encoding.UTF8);
				var header = ReadHeader(reader, fileName);
				header.CheckPassphrase(passphrase);
				while (stream.Position < stream.Length)
				{
					long length;
					var revision = ReadRevision(reader, fileName, out length);
					if (revision.RevisionGuid == revisionGuid)
						return Unpack(reader.ReadBytes((int)length), header.ChainNodes, passphrase);
					stream.Seek(length, SeekOrigin.Current);
				}
			}
			throw new KnownException(string.Format("The file {0} holds no revision {1}.", fileName, revisionGuid));
		}

		/// <summary>
		/// Writes the revision's SQL Server backup to targetFile, for RESTORE DATABASE.
		/// </summary>
		public static void ExtractRevision(string fileName, Guid revisionGuid, string passphrase, string targetFile)
		{
			File.WriteAllBytes(targetFile, ExtractRevision(fileName, revisionGuid, passphrase));
		}

		private static StorageInfo ReadHeader(BinaryReader reader, string fileName)
		{
			try
			{
				if (reader.ReadString() == Mark)
					return StorageInfo.Read(reader);
			}
			catch (EndOfStreamException)
			{
			}
			catch (IOException)
			{
			}
			throw NotBackupFile(fileName);
		}

		private static List<SmallRevInfo> ReadRevisions(BinaryReader reader, string fileName)
		{
			var revisions = new List<SmallRevInfo>();
			while (reader.BaseStream.Position < reader.BaseStream.Length)
			{
				long length;
				var revision = ReadRevision(reader, fileName, out length);
				revision.IdInFile = revisions.Count + 1;
				revisions.Add(revision);
				reader.BaseStream.Seek(length, SeekOrigin.Current);
			}
			return revisions;
		}

		private static SmallRevInfo ReadRevision(BinaryReader reader, string fileName, out long length)
		{
			try
			{
				var revision = new SmallRevInfo
				{
					RevisionGuid = new Guid(reader.ReadBytes(16)),
					DateCreatedUtc = new DateTime(reader.ReadInt64(), DateTimeKind.Utc),
					BackupType = (RevBackupType)reader.ReadInt32(),
					StorageType = (RevStorageType)reader.ReadInt32(),
					BackupSize = reader.ReadInt64()
				};
				revision.DataFiles = new BackupFileInfo[reader.ReadInt32()];
				for (int i = 0; i < revision.DataFiles.Length; i++)
					revision.DataFiles[i] = new BackupFileInfo { LogicalName = reader.ReadString(), PhysicalName = reader.ReadString(), IsLog = reader.ReadBoolean(), Size = reader.ReadInt64() };
				length = reader.ReadInt64();
				if (length < 0 || reader.BaseStream.Position + length > reader.BaseStream.Length)
					throw NotBackupFile(fileName);
				return revision;
			}
			catch (ArgumentException)
			{
				throw NotBackupFile(fileName);
			}
			catch (EndOfStreamException)
			{
				throw NotBackupFile(fileName);
			}
		}

		private static void WriteRevision(BinaryWriter writer, SmallRevInfo revision, long length)
		{
			writer.Write(revision.RevisionGuid.ToByteArray());
			writer.Write(revision.DateCreatedUtc.Ticks);
			writer.Write((int)revision.BackupType);
			writer.Write((int)revision.StorageType);
			writer.Write(revision.BackupSize);
			var files = revision.DataFiles ?? new BackupFileInfo[0];
			writer.Write(files.Length);
			foreach (var file in files)
			{
				writer.Write(file.LogicalName ?? string.Empty);
				writer.Write(file.PhysicalName ?? string.Empty);
				writer.Write(file.IsLog);
				writer.Write(file.Size);
			}
			writer.Write(length);
		}

		private static byte[] Pack(byte[] backup, StorageChainNodes chainNodes, string passphrase)
		{
			byte[] data = (chainNodes & StorageChainNodes.Compression) != 0 ? ZlibStream.CompressBuffer(backup) : backup;
			return (chainNodes & StorageChainNodes.Encryption) != 0 ? Cryptography.Encrypt(data, passphrase) : data;
		}

		private static byte[] Unpack(byte[] data, StorageChainNodes chainNodes, string passphrase)
		{
			if ((chainNodes & StorageChainNodes.Encryption) != 0)
				data = Cryptography.Decrypt(data, passphrase);
			return (chainNodes & StorageChainNodes.Compression) != 0 ? ZlibStream.UncompressBuffer(data) : data;
		}

		private static Exception NotBackupFile(string fileName)
		{
			return new KnownException(string.Format("The file {0} is not a backup file of {1}.", fileName, SharedLocalBLL.AppInfo.Name));
		}
	}
}
