using System;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Ums.UmsLight;

namespace TalreRix.GuiTool.Engine.Downloading
{
	/// <summary>
	/// The browser of the vendor's cloud storage that signs in with the account itself, for the
	/// GUI without an active agent. The storage's revision listing comes with the download job;
	/// until then each call answers that it can't.
	/// </summary>
	public class UmsRevBrowser : BaseUploadedRevBrowser
	{
		private const string NotBrowsed = "The revisions uploaded to the cloud storage can't be listed without an active agent.";

		private readonly IErrorManager _ErrorManager;
		private readonly UmsConnectionSettings _Settings;

		public UmsRevBrowser(IErrorManager errorManager, UmsConnectionSettings settings)
		{
			_ErrorManager = errorManager;
			_Settings = settings;
		}

		public override ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers()
		{
			return new ServiceQueryResult<UmsSqlServerInfo[]> { Error = NotBrowsed, FailReason = ServiceFailReason.Other };
		}

		public override ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
		{
			return new ServiceQueryResult<CloudRevisionInfo[]> { Error = NotBrowsed, FailReason = ServiceFailReason.Other };
		}

		public override ServiceQueryResult<bool> ValidateRevisionPassphrase(Guid revisionId, string passphraseHash)
		{
			return new ServiceQueryResult<bool> { Error = NotBrowsed, FailReason = ServiceFailReason.Other };
		}

		public override ServiceQueryResult<BackupFileInfo[]> GetRevisionDataFiles(UploadStorageType locationType, Guid revisionId)
		{
			return new ServiceQueryResult<BackupFileInfo[]> { Error = NotBrowsed, FailReason = ServiceFailReason.Other };
		}
	}
}
