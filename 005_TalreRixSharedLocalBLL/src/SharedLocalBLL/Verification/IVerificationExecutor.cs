using System;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.SharedLocalBLL.Verification
{
	/// <summary>
	/// Checks a downloaded backup file: on the agent's machine, or in this process.
	/// </summary>
	public interface IVerificationExecutor
	{
		/// <summary>
		/// An empty Error: the file's revisions read back whole with the passphrase.
		/// </summary>
		ServiceQueryResult ValidateRevision(string filename, string passphrase);

		ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string path, Guid revisionId);
	}
}
