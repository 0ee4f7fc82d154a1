/*
 * Revision records with typed backup and storage kinds. The basic form holds sizes, status and a
 * blob location. The second form adds agent, database and server fields. The third is a
 * blob-oriented form with one DataSize.
 */
using System;


namespace CloudBLL.BLL
{
    public class RevisionInfoAD
    {
        public Guid RevisionId { get; set; }
        public DateTime BackupCreationStarted { get; set; }
        public RevBackupType BackupType { get; set; }
        public RevStorageType StorageType { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// BackupSize and VisibleDataSize are two separate 64-bit sizes; this type never derives
        /// one from the other.
        /// </summary>
        public long BackupSize { get; set; }
        public long VisibleDataSize { get; set; }
        /// <summary>
        /// StorageId and BlobId together locate the stored revision blob.
        /// </summary>
        public int StorageId { get; set; }
        public string BlobId { get; set; }
    }

    /// <summary>
    /// Repeats every RevisionInfoAD property and adds agent, database id, database name and server
    /// name. It is the item type of BulkDownloadRevsData.Revisions.
    /// </summary>
    public class RevisionInfoAD2
    {
        public Guid RevisionId { get; set; }
        public DateTime BackupCreationStarted { get; set; }
        public RevBackupType BackupType { get; set; }
        public RevStorageType StorageType { get; set; }
        public string Status { get; set; }
        public long BackupSize { get; set; }
        public long VisibleDataSize { get; set; }
        public int StorageId { get; set; }
        public string BlobId { get; set; }
        public Guid AgentId { get; set; }
        public int DatabaseId { get; set; }
        public string DatabaseName { get; set; }
        public string SqlServerName { get; set; }
    }

    /// <summary>
    /// Drops Status and VisibleDataSize, carries a single DataSize, and keeps DatabaseId to tie the
    /// blob to its database.
    /// </summary>
    public class Rev2Blob
    {
        public Guid RevisionId { get; set; }
        public DateTime BackupCreationStarted { get; set; }
        public RevBackupType BackupType { get; set; }
        public RevStorageType StorageType { get; set; }
        public long DataSize { get; set; }
        public int StorageId { get; set; }
        public int DatabaseId { get; set; }
        public string BlobId { get; set; }
    }
}
