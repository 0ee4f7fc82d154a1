namespace TalreRix.RepositoryBLL.Utils
{
	/// <summary>
	/// What to tell the user about an error, and whether it is worth a report to the developers.
	/// </summary>
	public class ExceptionResult
	{
		public readonly string Message;

		public readonly bool NeedSendReport;

		public ExceptionResult(string message, bool needSendReport)
		{
			Message = message;
			NeedSendReport = needSendReport;
		}
	}
}
