namespace TalreRix.SharedLocalBLL.Verification
{
	/// <summary>
	/// Checks a downloaded backup file. Its members come with the verification job.
	/// </summary>
	public interface IVerificationExecutor
	{
	}
}
