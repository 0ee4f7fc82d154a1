using System;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// This installation's agent id as activation stored it; empty before activation.
	/// </summary>
	public static class AppActivationInfo
	{
		public const string AgentIdValueName = "AgentID";

		public static Guid AgentID
		{
			get
			{
				using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
				{
					Guid id;
					return Guid.TryParse(RegistryWorker.Instance.GetStringValue(key, AgentIdValueName, null), out id) ? id : Guid.Empty;
				}
			}
		}
	}
}
