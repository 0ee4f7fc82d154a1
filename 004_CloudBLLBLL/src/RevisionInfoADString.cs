/*
 * String-typed counterparts of the revision records, where BackupType and StorageType hold text
 * instead of RevBackupType and RevStorageType values. Alongside them are small carriers for
 * committing a revision, bulk-downloading revisions and describing a database's data files.
 */
using System;
using System.Collections.Generic;


namespace CloudBLL.BLL
{
    public class RevisionInfoADString
    {
        public Guid RevisionId { get; set; }
        public DateTime BackupCreationStarted { get; set; }
        /// <summary>
        /// Text form of the backup kind. Nothing here converts it to or from the enum used by
        /// RevisionInfoAD.
        /// </summary>
        public string BackupType { get; set; }
        public string StorageType { get; set; }
        public string Status { get; set; }
        public long BackupSize { get; set; }
        public long VisibleDataSize { get; set; }
        public int StorageId { get; set; }
        public string BlobId { get; set; }
    }

    /// <summary>
    /// Mirrors RevisionInfoAD2 property for property, with the backup and storage kinds held as
    /// strings.
    /// </summary>
    public class RevisionInfoAD2String
    {
        public Guid RevisionId { get; set; }
        public DateTime BackupCreationStarted { get; set; }
        public string BackupType { get; set; }
        public string StorageType { get; set; }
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
    /// Carries only the database id the commit refers to.
    /// </summary>
    public class CommitRevData
    {
        public int DatabaseId { get; set; }
    }

    public class BulkDownloadRevsData_Db
    {
        public int Id { get; set; }

        public string DatabaseName { get; set; }

        public string SqlServerName { get; set; }
    }

    /// <summary>
    /// Bulk download payload: revisions that can be fetched, plus databases, identified by id and
    /// names, that are listed as not available. Neither list is created here, so both may be null.
    /// </summary>
    public class BulkDownloadRevsData
    {
        public List<RevisionInfoAD2> Revisions { get; set; }

        public List<BulkDownloadRevsData_Db> NotAvailableDbs { get; set; }
    }

    public class DbDataFilesInfo
    {
        public int DatabaseId { get; set; }

        public string SqlServerName { get; set; }

        public string DatabaseName { get; set; }

        /// <summary>
        /// Kept as raw text; no type here parses it.
        /// </summary>
        public string DataFilesXml { get; set; }
    }
}
