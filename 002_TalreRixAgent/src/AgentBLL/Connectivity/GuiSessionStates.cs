using System;
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.AgentBLL.Connectivity
{
	/// <summary>
	/// For each GUI session, the parts of the dashboard whose data changed since the session last
	/// fetched them. A session not seen before has everything to fetch.
	/// </summary>
	public static class GuiSessionStates
	{
		private const EGuiState ALL = EGuiState.Tree | EGuiState.Banners | EGuiState.History | EGuiState.Errors
			| EGuiState.ScheduledTasks | EGuiState.ScheduledRestoringTasks | EGuiState.RestoreHistory;

		private static readonly Dictionary<Guid, EGuiState> _States = new Dictionary<Guid, EGuiState>();

		public static EGuiState Get(Guid sessionId)
		{
			lock (_States)
			{
				EGuiState state;
				if (!_States.TryGetValue(sessionId, out state))
					_States[sessionId] = state = ALL;
				return state;
			}
		}

		/// <summary>
		/// Every session has the parts to fetch again.
		/// </summary>
		public static void Raise(EGuiState state)
		{
			lock (_States)
				foreach (var sessionId in new List<Guid>(_States.Keys))
					_States[sessionId] |= state;
		}

		public static void Reset(Guid sessionId, EGuiState state)
		{
			lock (_States)
				_States[sessionId] = Get(sessionId) & ~state;
		}
	}
}
