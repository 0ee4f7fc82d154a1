using System;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.Connectivity
{
	/// <summary>
	/// The service the agent publishes on its Remoting channel. Outside the Normal access mode
	/// every call but the handshake answers the safe-mode message; an exception becomes the
	/// result's Error.
	/// </summary>
	public class XmlServiceManager : MarshalByRefObject, IServiceManager_10
	{
		/// <summary>
		/// The published object lives as long as the channel.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public ServiceQueryResult<HandshakeInfo> Handshake()
		{
			var mode = ServiceManager.AccessMode;
			return new ServiceQueryResult<HandshakeInfo>
			{
				Value = new HandshakeInfo { Version = RepositoryBLL.AppInfo.Version, AccessMode = mode },
				Error = mode == ServiceAccessMode.Normal ? null : ServiceManager.SafeModeErrorMessage,
				FailReason = mode == ServiceAccessMode.Normal ? ServiceFailReason.None : ServiceFailReason.ServerUnavailable
			};
		}

		public ServiceQueryResult<string> GetOption(int configurationItemId)
		{
			return Execute(r => r.Value = SettingsStorage.Inst.Configuration.GetOption(configurationItemId), new ServiceQueryResult<string>());
		}

		public ServiceQueryResult SetOption(int configurationItemId, string value)
		{
			return Execute(r => SettingsStorage.Inst.Configuration.SetOption(configurationItemId, value), new ServiceQueryResult());
		}

		public ServiceQueryResult SetConfigSettings(AgentConfigSettings settings)
		{
			return Execute(r => settings.Save(AgentConfigSettings.GetDefaultFileName()), new ServiceQueryResult());
		}

		private static TResult Execute<TResult>(Action<TResult> body, TResult result)
			where TResult : ServiceQueryResult
		{
			if (ServiceManager.AccessMode != ServiceAccessMode.Normal)
			{
				result.Error = ServiceManager.SafeModeErrorMessage;
				result.FailReason = ServiceFailReason.ServerUnavailable;
				return result;
			}
			try
			{
				body(result);
			}
			catch (Exception ex)
			{
				result.Error = ex.Message;
				result.FailReason = ServiceFailReason.ServerErrorType2;
				if (ServiceCore.Instance != null)
					ServiceCore.Instance.CoreErrorManager.AddError(ex);
			}
			return result;
		}
	}
}
