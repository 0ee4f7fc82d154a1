/*
 * Contract the download and restore flows depend on. Its checks return ServiceQueryResult values
 * carrying a message, live database properties or a flag. It also reports host capabilities such
 * as e-mail, local host and agent connection, exposes the agent, and saves and reads download path
 * templates as a pair.
 */
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine.Downloading
{
	/// <summary>
	/// Functionality that's required to perform download/restoring operations
	/// </summary>
	public interface IDownloadRestoreActor
	{
		ServiceQueryResult<string> CanRestoreWithOptions(ConnectionSettings connectionSettings, RestoringSettings restoringSettings);

		ServiceQueryResult<LiveDbProperties> GetDbPropertiesForRestoring(ConnectionSettings connectionSettings);

		ServiceQueryResult<bool> CanDownloadRevisionSetFromFtp(System.Guid revisionId, int locationId);

		ServiceQueryResult<string> CanSaveDownloadedFilesToFolder(string folder);

		bool CanSendEmails { get; }

		bool IsLocal { get; }

		bool ConnectedToAgent { get; }

		AgentWrapper GetAgent();

		void SaveDownloadRevPathTemplate(bool isFile, string template);

		TalreRix.SharedLocalBLL.Pair<string, string> ExtractDownloadPathTemplates();
	}
}
