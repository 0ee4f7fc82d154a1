/*
 * Turns backup and upload enums into the words the lists show. BackupTypeToDesc names the backup
 * type and marks cloud storage. UploadStatusToString folds all of a revision's upload locations
 * into one word: the worst status by the private Rank order. So one failed location outweighs any
 * number of successful ones.
 */
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// The words the lists use for backup types and upload states.
    /// </summary>
    internal static class EnumConvertor
    {
        public static string BackupTypeToDesc(RevBackupType backupType, RevStorageType storageType)
        {
            string type;
            switch (backupType)
            {
                case RevBackupType.Full: type = "Full"; break;
                case RevBackupType.Differential: type = "Differential"; break;
                case RevBackupType.TransactionLog: type = "Transaction log"; break;
                default: type = "Unknown"; break;
            }
            // Only the Talrerix storage type adds the suffix: a differential backup there reads
            // "Differential (cloud)", and elsewhere it reads just "Differential".
            return storageType == RevStorageType.Talrerix ? type + " (cloud)" : type;
        }

        /// <summary>
        /// One word for all of a revision's uploads: the worst of them, or empty with none.
        /// </summary>
        public static string UploadStatusToString(LocalRevisionInfo revision)
        {
            if (!revision.HasRev2Loc)
                return string.Empty;
            // Starts at Success, the best rank (5), so a revision whose locations are all
            // successful, or that has no locations, reads "Uploaded".
            var worst = UploadStatus.Success;
            foreach (var location in revision.UploadLocations)
                if (Rank(location.UploadStatus) < Rank(worst))
                    worst = location.UploadStatus;
            switch (worst)
            {
                case UploadStatus.Failed: return "Failed";
                case UploadStatus.Success: return "Uploaded";
                case UploadStatus.InProgress: return "Uploading";
                case UploadStatus.Paused: return "Paused";
                case UploadStatus.Skipped: return "Skipped";
                default: return "Waiting";
            }
        }

        /// <summary>
        /// Lower is worse: Failed 0, Paused 1, InProgress 2, any unlisted status 3 (shown as
        /// "Waiting"), Skipped 4, Success 5. For example, locations Skipped and Paused together
        /// give "Paused".
        /// </summary>
        private static int Rank(UploadStatus status)
        {
            switch (status)
            {
                case UploadStatus.Failed: return 0;
                case UploadStatus.Paused: return 1;
                case UploadStatus.InProgress: return 2;
                case UploadStatus.Skipped: return 4;
                case UploadStatus.Success: return 5;
                default: return 3;
            }
        }
    }
}
