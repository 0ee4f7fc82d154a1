/*
 * Turns a user-management failure reason into a short message. Connection, maintenance and
 * overload failures ask the user to retry later, the two server-side errors share one text, and
 * every other reason is named in the message.
 */
using CloudBLL.BLL;

namespace TalreRix.SharedLocalBLL.Ums
{
	/// <summary>
	/// The short text shown for a failed answer of the user-management service.
	/// </summary>
	public static class UmsResultManager
	{
		public static string GetShortErrorMessage(UmsFailReason failReason)
		{
			switch (failReason)
			{
				case UmsFailReason.ConnectionProblem:
					return "The service cannot be reached. Check the Internet connection and try again later.";
				case UmsFailReason.OnMaintenance:
					return "The service is under maintenance. Try again later.";
				case UmsFailReason.ServerIsOverloaded:
					return "The service is overloaded. Try again later.";
				case UmsFailReason.ExceptionOnServer:
				case UmsFailReason.InternalError:
					return "The service could not process the request.";
				default:
					// The reason's enum name is appended, so a reason named X gives "The service
					// refused the request: X.".
					return "The service refused the request: " + failReason + ".";
			}
		}
	}
}
