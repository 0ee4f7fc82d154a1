/*
 * A queued task carrying the backup file and passphrase that the queue passes to the revision
 * check.
 */
namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Checks the revision file's checksum before the restore.
	/// </summary>
	public class ValidateIntegrityTask : BaseTask
	{
		/// <summary>
		/// After a download, a path naming no file becomes the file the download saved.
		/// </summary>
		public string BackupFile { get; set; }

		public string PassPhrase { get; set; }

		public ValidateIntegrityTask()
		{
		}

		public ValidateIntegrityTask(string backupFile, string passPhrase)
		{
			BackupFile = backupFile;
			PassPhrase = passPhrase;
		}

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.ValidateIntegrity; }
		}
	}
}
