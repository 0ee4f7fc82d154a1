using System;
using System.Web.Services;
using System.Web.Services.Protocols;


namespace PublicServiceForAgent
{
	/// <summary>
	/// Client proxy of the vendor's public web service (SOAP 1.1 over HTTP POST), with the
	/// operations this project calls.
	/// </summary>
	[WebServiceBinding(Name = "PublicServiceSoap", Namespace = PublicService.ServiceNamespace)]
	public class PublicService : SoapHttpClientProtocol
	{
		public const string ServiceNamespace = "http://tempuri.org/";

		public PublicService(string url)
		{
			Url = url;
		}

		[SoapDocumentMethod(ServiceNamespace + "GetAvailableStorages", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public StorageInfo[] GetAvailableStorages(Guid componentId)
		{
			return (StorageInfo[])Invoke("GetAvailableStorages", new object[] { componentId })[0];
		}
	}
}
