using TalreRix.SharedLocalBLL.Ums.UmsLight;
using TalreRix.SharedLocalBLL.Ums.UmsLight.MSWrappers;

namespace TalreRix.SharedLocalBLL.UmsLight
{
	/// <summary>
	/// Creates the adapters through which the programs call the user-management service.
	/// </summary>
	public class ServiceFactory
	{
		public AuthServiceAdapter CreateAuthServiceAdapter(UmsConnectionSettings settings)
		{
			return new AuthServiceAdapter(settings);
		}

		public PublicServiceWrapper CreatePublicService(RepositoryBLL.Interfaces.ErrorManager errorManager, int productId, string url)
		{
			return new PublicServiceWrapper(errorManager, productId, url);
		}
	}
}
