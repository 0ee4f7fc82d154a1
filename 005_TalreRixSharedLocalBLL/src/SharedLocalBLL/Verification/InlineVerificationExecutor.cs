using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL.Verification
{
	/// <summary>
	/// Checks backup files in this process, reporting to its error manager. Its members come with
	/// the verification job.
	/// </summary>
	public class InlineVerificationExecutor : IVerificationExecutor
	{
		private readonly IErrorManager _ErrorManager;

		public InlineVerificationExecutor(IErrorManager errorManager)
		{
			_ErrorManager = errorManager;
		}
	}
}
