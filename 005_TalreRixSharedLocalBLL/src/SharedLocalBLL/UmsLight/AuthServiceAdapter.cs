using System;
using System.Net;
using System.Web.Services.Protocols;
using CloudBLL.BLL;
using TalreRix.SharedLocalBLL.Ums.UmsLight;
using UmsForAgent;

namespace TalreRix.SharedLocalBLL.UmsLight
{
	/// <summary>
	/// Calls the user-management service at the settings' address. A service that cannot be
	/// reached answers ConnectionProblem, a fault raised by the service ExceptionOnServer.
	/// </summary>
	public class AuthServiceAdapter
	{
		readonly UmsConnectionSettings _Settings;

		public AuthServiceAdapter(UmsConnectionSettings settings)
		{
			_Settings = settings;
		}

		public CheckUpdateResponse CheckUpdates(Guid componentId, int productId, CheckUpdatesAgentInfo agentInfo)
		{
			try
			{
				using (var service = new AuthenticationService(_Settings.ServiceUrl))
					return service.CheckUpdates(componentId, productId, agentInfo);
			}
			catch (SoapException)
			{
				return CheckUpdateResponse.GetFailed(UmsFailReason.ExceptionOnServer, 0);
			}
			catch (WebException)
			{
				return CheckUpdateResponse.GetFailed(UmsFailReason.ConnectionProblem, 0);
			}
		}

		/// <summary>
		/// Signs in to the web storage with the settings' login and password; Error is the
		/// service's refusal.
		/// </summary>
		public static TalreRix.SharedLocalBLL.DAL.ServiceQueryResult TestUmsConnection(RepositoryBLL.Interfaces.IErrorManager errorManager, UmsConnectionSettings settings)
		{
			var result = new TalreRix.SharedLocalBLL.DAL.ServiceQueryResult();
			try
			{
				new Downloading.CloudDownloader(settings.ServiceUrl, 0, settings.Login, settings.Password).SignIn();
			}
			catch (Exception ex)
			{
				result.Error = ex.Message;
			}
			return result;
		}
	}
}
