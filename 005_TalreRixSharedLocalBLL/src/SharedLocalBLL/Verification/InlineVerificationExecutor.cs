using System;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.SharedLocalBLL.Verification
{
	/// <summary>
	/// Checks backup files in this process, reporting to its error manager.
	/// </summary>
	public class InlineVerificationExecutor : IVerificationExecutor
	{
		private readonly IErrorManager _ErrorManager;

		public InlineVerificationExecutor(IErrorManager errorManager)
		{
			_ErrorManager = errorManager;
		}

		public ServiceQueryResult ValidateRevision(string filename, string passphrase)
		{
			var result = new ServiceQueryResult();
			try
			{
				CheckAllRevisions(filename, passphrase);
			}
			catch (Exception ex)
			{
				_ErrorManager.AddError(ex);
				result.Error = ExceptionProcessing.GetFriendlyMessage(ex).Message;
				result.FailReason = ServiceFailReason.Other;
			}
			return result;
		}

		/// <summary>
		/// Throws where the file or one of its revisions can't be read with the passphrase.
		/// </summary>
		public void CheckAllRevisions(string filename, string passphrase)
		{
			var info = StorageFile.ReadInfo(filename);
			if (!info.FileExists)
				throw new KnownException(string.Format("The {0} file was not found.", filename));
			foreach (var revision in info.Revisions)
				StorageFile.ExtractRevision(filename, revision.RevisionGuid, passphrase);
		}

		/// <summary>
		/// The file's header and revisions; a missing file answers FileExists false.
		/// </summary>
		public ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string path, Guid revisionId)
		{
			var result = new ServiceQueryResult<VerifyAfterDownloadRevInfo>();
			try
			{
				result.Value = new VerifyAfterDownloadRevInfo { RevInfo = StorageFile.ReadInfo(path) };
			}
			catch (Exception ex)
			{
				_ErrorManager.AddError(ex);
				result.Error = ExceptionProcessing.GetFriendlyMessage(ex).Message;
				result.FailReason = ServiceFailReason.Other;
			}
			return result;
		}
	}
}
