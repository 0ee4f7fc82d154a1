using System;
using TalreRix.AgentBLL.DAL;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Utils;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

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
				Value = new HandshakeInfo
				{
					Version = RepositoryBLL.AppInfo.Version,
					AccessMode = mode,
					AgentId = mode == ServiceAccessMode.Normal && SettingsStorage.Inst != null ? SettingsStorage.Inst.Configuration.AgentID.GetValue() : Guid.Empty
				},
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

		public ServiceQueryResult<EGuiState> GetGuiState(Guid sessionId)
		{
			return Execute(r => r.Value = GuiSessionStates.Get(sessionId), new ServiceQueryResult<EGuiState>());
		}

		public ServiceQueryResult ResetGuiState(Guid sessionId, EGuiState state)
		{
			return Execute(r => GuiSessionStates.Reset(sessionId, state), new ServiceQueryResult());
		}

		/// <summary>
		/// Banners come from the account's cloud service, which this agent has not heard from.
		/// </summary>
		public ServiceQueryResult<BannerMessage[]> GetBannerMessages(int[] sqlServerIds)
		{
			return Execute(r => r.Value = new BannerMessage[0], new ServiceQueryResult<BannerMessage[]>());
		}

		// The agent keeps no registered SQL Servers yet (registration is a job of its own), so
		// every server asked about is unknown to it.

		public ServiceQueryResult<DatabaseItemInfo[]> GetDatabasesForSqlServer(int sqlServerId)
		{
			return Execute(r => { throw NotRegistered(sqlServerId.ToString()); }, new ServiceQueryResult<DatabaseItemInfo[]>());
		}

		public ServiceQueryResult<SummaryInfo> GetSummaryInfo(string sqlServerName, string databaseName)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<SummaryInfo>());
		}

		public ServiceQueryResult<ScheduleGroup[]> GetSchedules(string sqlServerName)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<ScheduleGroup[]>());
		}

		public ServiceQueryResult<TransRevisionInfo[]> GetRevisionHistory(string sqlServerName, string databaseName, HistoryRange range)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<TransRevisionInfo[]>());
		}

		public ServiceQueryResult<ErrorItem[]> GetErrors(string sqlServerName, string databaseName, HistoryRange range)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<ErrorItem[]>());
		}

		public ServiceQueryResult<RestoreSummarySectionContent> GetScheduledRestoreTasks(string sqlServerName)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<RestoreSummarySectionContent>());
		}

		public ServiceQueryResult<RestoredRevision[]> GetRestoreHistory(string sqlServerName, string databaseName, HistoryRange range, RevBackupTypeFlags backupTypes, bool onlyFailed)
		{
			return Execute(r => { throw NotRegistered(sqlServerName); }, new ServiceQueryResult<RestoredRevision[]>());
		}

		public ServiceQueryResult TryRestoreAgain(int taskId, Guid revisionGuid)
		{
			return Execute(r => { throw new KnownException(string.Format("Restore task {0} does not exist.", taskId)); }, new ServiceQueryResult());
		}

		private static Exception NotRegistered(string sqlServer)
		{
			return new KnownException(string.Format("SQL Server {0} is not registered in this agent.", sqlServer));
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
