using System;
using System.Linq;
using CloudBLL.BLL;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.SharedLocalBLL.DAL;
using UmsForAgent;

namespace TalreRix.AgentBLL
{
	/// <summary>
	/// The agent's account as the user-management service gives it: activation (with an account,
	/// a new one, or none), the password's restoring, deactivation and the plan's upgrade. The account's state
	/// (configuration items 101-108, the login 201 and 202) is stored only from the service's
	/// answer, and cleared once the service has deactivated the agent.
	/// </summary>
	public class AccountActivator
	{
		private readonly ConfigurationItems _Configuration;
		private readonly string _ServiceUrl;

		/// <summary>
		/// serviceUrl: the user-management service's address (ConfigItems.DF_UMS_SERVICE_URL).
		/// </summary>
		public AccountActivator(ConfigurationItems configuration, string serviceUrl)
		{
			_Configuration = configuration;
			_ServiceUrl = serviceUrl;
		}

		private Guid AgentId
		{
			get { return _Configuration.AgentID.GetValue(); }
		}

		private AuthenticationService CreateService()
		{
			return new AuthenticationService(_ServiceUrl);
		}

		/// <summary>
		/// An empty login activates the agent under an account of its own, not registered.
		/// </summary>
		public void Activate(string login, string password)
		{
			using (var service = CreateService())
				Store(service.ActivateAgent(AgentId, login, password), login, password);
		}

		public void Register(UserInfoForRegistration info)
		{
			using (var service = CreateService())
				Store(service.RegisterAccount(AgentId, info), info.Email, info.Password);
		}

		public void RestorePassword(string email)
		{
			using (var service = CreateService())
				service.RestorePassword(AgentId, email);
		}

		public void Deactivate(DeactivationMethod method)
		{
			using (var service = CreateService())
				service.DeactivateAgent(AgentId, method);
			foreach (int id in new[] { AgentOption.Login, AgentOption.Pass }.Concat(Enumerable.Range(101, 8)))
				_Configuration.ClearOption(id);
			GuiSessionStates.Raise(EGuiState.Tree | EGuiState.Banners);
		}

		public void UpgradeToAzurePlan(int storageId)
		{
			using (var service = CreateService())
				service.UpgradeToAzurePlan(AgentId, storageId);
		}

		/// <summary>
		/// The account id goes last: until it is stored the agent is not activated.
		/// </summary>
		private void Store(UserInfoForAgent2 account, string login, string password)
		{
			var plan = account.CurrentPlan;
			var storage = plan.Quotas == null ? null : plan.Quotas.FirstOrDefault(x => x.QuotaCode == QuotaCode.DiskUsage);
			_Configuration.PlanIsTrial.SetValue(plan.IsTrial);
			_Configuration.PlanPeriodEndUtc.SetValue(plan.PeriodEndDate ?? DateTime.MinValue);
			_Configuration.PlanGracePeriodEndUtc.SetValue(plan.GracePeriodEndDate ?? DateTime.MinValue);
			_Configuration.UsedDiskSpace.SetValue(account.UsedDiskSpace);
			_Configuration.DiskSpaceQuota.SetValue(storage == null ? 0 : storage.QuotaSize);
			_Configuration.DiskSpaceThreshold.SetValue(account.DiskSpaceThreshold);
			_Configuration.DiskSpaceThresholdNonStrict.SetValue(account.DiskSpaceThresholdNonStrict);
			_Configuration.SetOption(AgentOption.Login, login ?? string.Empty);
			_Configuration.SetOption(AgentOption.Pass, password ?? string.Empty);
			_Configuration.AccountId.SetValue(account.AccountId);
			GuiSessionStates.Raise(EGuiState.Tree | EGuiState.Banners);
		}
	}
}
