using System;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.SharedLocalBLL.Verification
{
	/// <summary>
	/// Checks a downloaded backup file.
	/// </summary>
	public interface IVerificationExecutor
	{
		/// <summary>
		/// Error says why a revision of the file can't be read with the passphrase.
		/// </summary>
		ServiceQueryResult ValidateRevision(string filename, string passphrase);

		ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string path, Guid revisionId);
	}
}
