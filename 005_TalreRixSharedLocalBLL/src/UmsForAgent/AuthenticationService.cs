using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using CloudBLL.BLL;

namespace UmsForAgent
{
	/// <summary>
	/// Client proxy of the user-management web service (SOAP 1.1 over HTTP POST), with the
	/// operations this project calls.
	/// </summary>
	[WebServiceBinding(Name = "AuthenticationServiceSoap", Namespace = AuthenticationService.ServiceNamespace)]
	public class AuthenticationService : SoapHttpClientProtocol
	{
		public const string ServiceNamespace = "http://tempuri.org/";

		public AuthenticationService(string url)
		{
			Url = url;
		}

		[SoapDocumentMethod(ServiceNamespace + "CheckUpdates", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public CheckUpdateResponse CheckUpdates(Guid componentId, int productId, CheckUpdatesAgentInfo agentInfo)
		{
			return (CheckUpdateResponse)Invoke("CheckUpdates", new object[] { componentId, productId, agentInfo })[0];
		}
	}
}
