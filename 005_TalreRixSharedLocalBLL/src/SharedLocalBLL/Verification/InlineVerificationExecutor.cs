using System;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;
using TalreRix.SharedLocalBLL.Restoring;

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
			Run(result, () => RestoreStarter.CheckRevision(filename, Guid.Empty, passphrase));
			return result;
		}

		public ServiceQueryResult<VerifyAfterDownloadRevInfo> GetRevFileInfo(string path, Guid revisionId)
		{
			var result = new ServiceQueryResult<VerifyAfterDownloadRevInfo>();
			Run(result, () => result.Value = new VerifyAfterDownloadRevInfo { RevInfo = StorageFile.ReadInfo(path) });
			return result;
		}

		private void Run(ServiceQueryResult result, Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				_ErrorManager.AddError(ex);
				result.Error = ExceptionProcessing.GetFriendlyMessage(ex).Message;
				result.FailReason = ServiceFailReason.Other;
			}
		}
	}
}
