/*
 * Calls the user-management web service over SOAP for the agent. Each public method puts its
 * arguments, in order, into an object array and passes it to Invoke of SoapHttpClientProtocol.
 * Invoke sends the request to Url and returns the response values; the first is the method's
 * result, cast to the declared type. The attributes give the SOAP action and the namespaces of the
 * wrapped, literal messages, so they must agree with the service.
 */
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
		/// <summary>
		/// Serves as the binding namespace, the request and response namespace and the prefix of
		/// every SOAP action, so changing it changes all of them at once.
		/// </summary>
		public const string ServiceNamespace = "http://tempuri.org/";

		/// <summary>
		/// Only Url is set. Timeout, credentials and proxy keep the base class defaults and can be
		/// changed on the instance before a call.
		/// </summary>
		public AuthenticationService(string url)
		{
			Url = url;
		}

		/// <summary>
		/// Arguments are serialized as child elements of the wrapped request in array order, so the
		/// array must follow the parameter list; the first response value is cast to
		/// CheckUpdateResponse.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "CheckUpdates", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public CheckUpdateResponse CheckUpdates(Guid componentId, int productId, CheckUpdatesAgentInfo agentInfo)
		{
			return (CheckUpdateResponse)Invoke("CheckUpdates", new object[] { componentId, productId, agentInfo })[0];
		}

		/// <summary>
		/// The bool result is unboxed from the response. Login and password go into the request
		/// body as given.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "ValidateUser", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public bool ValidateUser(Guid componentId, string login, string password)
		{
			return (bool)Invoke("ValidateUser", new object[] { componentId, login, password })[0];
		}

		/// <summary>
		/// The storage list is cast straight from the response, with no filtering here.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "GetAvailableStorages", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UMS.SharedTypes.StorageInfo[] GetAvailableStorages(Guid componentId)
		{
			return (UMS.SharedTypes.StorageInfo[])Invoke("GetAvailableStorages", new object[] { componentId })[0];
		}

		/// <summary>
		/// Void operations ignore the array Invoke returns. A SOAP fault or transport failure still
		/// reaches the caller as the exception Invoke throws.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "SetCurrentStorage", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void SetCurrentStorage(Guid componentId, int storageId)
		{
			Invoke("SetCurrentStorage", new object[] { componentId, storageId });
		}

		// The file storage of the files backup and files download

		[SoapDocumentMethod(ServiceNamespace + "ValidateFilesPassphrase", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int ValidateFilesPassphrase(Guid componentId, string passphraseHash)
		{
			return (int)Invoke("ValidateFilesPassphrase", new object[] { componentId, passphraseHash })[0];
		}

		/// <summary>
		/// Each file operation is a separate request, and the proxy keeps no upload state between
		/// them, so the caller must keep the order of StartUploadingFiles, UploadFileBlob and
		/// CommitFiles.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "StartUploadingFiles", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UMS.SharedTypes.StartUploadingFilesResult_File[] StartUploadingFiles(Guid componentId, int accountId, string displayName, UMS.SharedTypes.FileForUpload2[] files)
		{
			return (UMS.SharedTypes.StartUploadingFilesResult_File[])Invoke("StartUploadingFiles", new object[] { componentId, accountId, displayName, files })[0];
		}

		/// <summary>
		/// The whole blob goes in one request, base64-encoded by the XML serializer, so a 3 MB blob
		/// makes a body of about 4 MB.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "UploadFileBlob", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UploadFileBlob(Guid componentId, string blobId, byte[] content)
		{
			Invoke("UploadFileBlob", new object[] { componentId, blobId, content });
		}

		/// <summary>
		/// expireAfterDays is sent unchecked, so zero or a negative number reaches the service as
		/// is.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "CommitFiles", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void CommitFiles(Guid componentId, UMS.SharedTypes.CommittedFile[] files, int expireAfterDays)
		{
			Invoke("CommitFiles", new object[] { componentId, files, expireAfterDays });
		}

		/// <summary>
		/// Takes only the component id; this proxy adds no filter or confirmation.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "DeleteAllFiles", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void DeleteAllFiles(Guid componentId)
		{
			Invoke("DeleteAllFiles", new object[] { componentId });
		}

		[SoapDocumentMethod(ServiceNamespace + "GetFileServers", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UMS.SharedTypes.FileServerInfo[] GetFileServers(Guid componentId, int accountId)
		{
			return (UMS.SharedTypes.FileServerInfo[])Invoke("GetFileServers", new object[] { componentId, accountId })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "GetUploadedFolderContent", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UMS.SharedTypes.UploadedFileForDownload[] GetUploadedFolderContent(Guid componentId, Guid sourceAgentId, int folderId, bool showDeleted)
		{
			return (UMS.SharedTypes.UploadedFileForDownload[])Invoke("GetUploadedFolderContent", new object[] { componentId, sourceAgentId, folderId, showDeleted })[0];
		}

		/// <summary>
		/// pointInTime is serialized according to its Kind: a UTC value carries Z, a local one
		/// carries its offset and an unspecified one carries neither. The same clock time can
		/// therefore name different instants.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "GetFilesForDownload", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UMS.SharedTypes.DownloadedFileInfo[] GetFilesForDownload(Guid componentId, Guid sourceAgentId, string[] treeIds, DateTime pointInTime)
		{
			return (UMS.SharedTypes.DownloadedFileInfo[])Invoke("GetFilesForDownload", new object[] { componentId, sourceAgentId, treeIds, pointInTime })[0];
		}

		/// <summary>
		/// The blob comes back whole in one response, decoded from base64 into the returned array.
		/// </summary>
		[SoapDocumentMethod(ServiceNamespace + "DownloadFileBlob", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public byte[] DownloadFileBlob(Guid componentId, Guid sourceAgentId, string blobId)
		{
			return (byte[])Invoke("DownloadFileBlob", new object[] { componentId, sourceAgentId, blobId })[0];
		}

		// account: activation, registration, the password's restoring, deactivation and the upgrade to the new storage servers

		[SoapDocumentMethod(ServiceNamespace + "ActivateAgent", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UserInfoForAgent2 ActivateAgent(Guid componentId, string login, string password)
		{
			return (UserInfoForAgent2)Invoke("ActivateAgent", new object[] { componentId, login, password })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "RegisterAccount", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public UserInfoForAgent2 RegisterAccount(Guid componentId, UserInfoForRegistration info)
		{
			return (UserInfoForAgent2)Invoke("RegisterAccount", new object[] { componentId, info })[0];
		}

		[SoapDocumentMethod(ServiceNamespace + "RestorePassword", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void RestorePassword(Guid componentId, string email)
		{
			Invoke("RestorePassword", new object[] { componentId, email });
		}

		[SoapDocumentMethod(ServiceNamespace + "DeactivateAgent", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void DeactivateAgent(Guid componentId, TalreRix.SharedLocalBLL.DAL.DeactivationMethod method)
		{
			Invoke("DeactivateAgent", new object[] { componentId, method });
		}

		[SoapDocumentMethod(ServiceNamespace + "UpgradeToAzurePlan", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
			Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void UpgradeToAzurePlan(Guid componentId, int storageId)
		{
			Invoke("UpgradeToAzurePlan", new object[] { componentId, storageId });
		}
	}
}
