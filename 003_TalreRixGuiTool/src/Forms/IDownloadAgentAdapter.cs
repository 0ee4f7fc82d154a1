/*
 * Operations a download list needs from the agent. It changes, deletes and updates the post
 * actions of queued tasks identified by an integer id. It reads download and restore task states
 * and task details, and creates a verification executor. It also resolves the agent and a SQL
 * Server item by name, and reports the host name and whether the server is local.
 */
using TalreRix.GuiTool.Engine;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Verification;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// The code that talks with download agent to perform different actions
	/// </summary>
	internal interface IDownloadAgentAdapter
	{
		ServiceQueryResult ChangeDownloadStatus(int taskId, UniversalTaskStatus status);

		IVerificationExecutor CreateVerificationExecutor();

		ServiceQueryResult DeleteDownloadFromList(int taskId);

		SqlServerItem FindSqlServerByName(string sqlServerName);

		AgentWrapper GetAgent();

		ServiceQueryResult<QueuedTaskInfo[]> GetDownloadRevisionStates();

		ServiceQueryResult<QueuedTaskInfo[]> GetRestoreRevisionStates();

		ServiceQueryResult<string> GetTaskDetails(int taskId);

		ServiceQueryResult UpdatePostAction(int taskId, string xmlActions);

		bool IsLocalServer { get; }

		string HostName { get; }
	}
}
