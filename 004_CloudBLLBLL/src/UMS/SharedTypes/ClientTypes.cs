/*
 * Field-based data types exchanged around file upload, commit, download, storage choice and
 * revision checksums. FileForUpload is marked Obsolete; FileForUpload2 has the same fields except
 * Hash. CommittedFile is the only type with logic, pairing file names with blob ids by position.
 */
using System;

using System.Collections.Generic;
using System.Linq;

namespace UMS.SharedTypes
{
    [Obsolete]
    public class FileForUpload
    {
        public string FullName;
        public DateTime LastModified;
        public long Size;
        public long Hash;
        public string Permissions;
        public string PassphraseHash;
        public int Attributes;
        public bool Compressed;
    }

    public class FileForUpload2
    {
        public string FullName;
        public DateTime LastModified;
        public long Size;
        public string Permissions;
        public string PassphraseHash;
        public int Attributes;
        public bool Compressed;
    }

    public class CommittedFile
    {
        public string FullName;
        public long Hash;
        public string BlobName;

        /// <summary>
        /// Pairs the two arrays by index and stops at the shorter one. For example, 3 files and 2
        /// blob ids give 2 results, and the third file is left out. A null array throws on Length.
        /// </summary>
        public static CommittedFile[] GetCommittedFiles(string[] files, string[] blobIds)
        {
            List<CommittedFile> committedFiles = new List<CommittedFile>();

            for (int i = 0; i < Math.Min(files.Length, blobIds.Length); i++)
            {
                CommittedFile res = new CommittedFile();
                res.BlobName = blobIds[i];
                res.FullName = files[i];
                // The hash is always set to 0 here; these entries carry no real hash.
                res.Hash = 0;
                committedFiles.Add(res);
            }

            return committedFiles.ToArray();
        }
    }
    /// <summary>
    /// Per-file result holding the blob id, the storage id and whether the file was uploaded.
    /// </summary>
    public class StartUploadingFilesResult_File
    {
        public string BlobId;
        public int StorageId;
        public bool WasUploaded;
    }

    public class FileServerInfo
    {
        public Guid AgentId;
        public string DisplayName;
    }

    /// <summary>
    /// Entry in a list of uploaded items; EntityType uses FileSystemObjectType to say what kind of
    /// entry it is.
    /// </summary>
    public class UploadedFileForDownload
    {
        public int Id;
        public string TreeId;
        public DateTime LastModifiedUtc;
        public FileSystemObjectType EntityType;
        public long OriginalSize;
        public string Name;
    }

    /// <summary>
    /// Carries the same metadata as FileForUpload2 plus StorageId and BlobId, which locate the
    /// stored copy.
    /// </summary>
    public class DownloadedFileInfo
    {
        public string FullName;
        public int StorageId;
        public string BlobId;
        public long Size;
        public DateTime LastModified;
        public int Attributes;
        public string Permissions;
        public string PassphraseHash;
        public bool Compressed;
    }

    /// <summary>
    /// Shares Id and the two speed fields with SpeedTestStorageInfo, and adds a name, selection
    /// flag, container URL and test blob name.
    /// </summary>
    public class StorageInfo
    {
        public int Id;
        public string Name;
        public int UploadSpeed;
        public int DownloadSpeed;
        public bool IsSelected;
        public string ServiceContainerUrl;
        public string TestBlobName;
    }

    /// <summary>
    /// Test record per storage Id; Size is a 64-bit count, while the speeds are ints.
    /// </summary>
    public class SpeedTestStorageInfo
    {
        public int Id;
        public long Size;
        public int UploadSpeed;
        public int DownloadSpeed;
    }

    public class ContainerInfo
    {
        public string Url;
        public int StorageId;
    }

    /// <summary>
    /// Unlike the other types in this file, it uses properties rather than fields: one 64-bit
    /// checksum per revision plus a Corrupted flag.
    /// </summary>
    public class ChecksumInfo
    {
        public Guid RevisionId { get; set; }

        public Int64 Checksum { get; set; }

        public bool Corrupted { get; set; }
    }

}
