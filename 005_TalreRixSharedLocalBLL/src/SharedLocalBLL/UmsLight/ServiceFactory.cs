using TalreRix.SharedLocalBLL.Ums.UmsLight;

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
	}
}
