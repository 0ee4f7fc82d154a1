using System;
using System.Net;
using System.Web.Services.Protocols;
using CloudBLL.BLL;
using PublicServiceForAgent;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL.Ums.UmsLight.MSWrappers
{
	/// <summary>
	/// Calls the public web service for a product. A service that cannot be reached answers
	/// ConnectionProblem, a fault raised by the service ExceptionOnServer; the exception goes to
	/// the error manager.
	/// </summary>
	public class PublicServiceWrapper
	{
		private readonly RepositoryBLL.Interfaces.ErrorManager _ErrorManager;
		private readonly int _ProductId;
		private readonly string _Url;

		public PublicServiceWrapper(RepositoryBLL.Interfaces.ErrorManager errorManager, int productId, string url)
		{
			_ErrorManager = errorManager;
			_ProductId = productId;
			_Url = url;
		}

		public OperationResult<StorageInfo[]> GetAvailableStorages(Guid componentId)
		{
			try
			{
				using (var service = new PublicService(_Url))
					return OperationResult<StorageInfo[]>.GetSuccessful(service.GetAvailableStorages(componentId));
			}
			catch (SoapException ex)
			{
				_ErrorManager.AddError(ex);
				return OperationResult<StorageInfo[]>.GetFailed(UmsFailReason.ExceptionOnServer, 0);
			}
			catch (WebException ex)
			{
				_ErrorManager.AddError(ex);
				return OperationResult<StorageInfo[]>.GetFailed(UmsFailReason.ConnectionProblem, 0);
			}
		}
	}
}
