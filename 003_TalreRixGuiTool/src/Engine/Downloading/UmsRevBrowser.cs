using System;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;
using TalreRix.SharedLocalBLL.Ums.UmsLight;

namespace TalreRix.GuiTool.Engine.Downloading
{
	/// <summary>
	/// The browser of the vendor's cloud storage that signs in with the account itself, for the
	/// GUI without an active agent: the storage is read as the account that the settings' login
	/// and password sign in to.
	/// </summary>
	public class UmsRevBrowser : BaseUploadedRevBrowser
	{
		private readonly IErrorManager _ErrorManager;
		private readonly CloudRevisionBrowser _Browser;

		public UmsRevBrowser(IErrorManager errorManager, UmsConnectionSettings settings)
		{
			_ErrorManager = errorManager;
			_Browser = new CloudRevisionBrowser(() => new CloudDownloader(settings.ServiceUrl, 0, settings.Login, settings.Password));
		}

		public override ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers()
		{
			return Query(r => r.Value = _Browser.GetSqlServers(), new ServiceQueryResult<UmsSqlServerInfo[]>());
		}

		public override ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter)
		{
			return Query(r => r.Value = _Browser.GetRevisions(databaseId, revCount, dtStart, dtEnd, backupTypeFilter), new ServiceQueryResult<CloudRevisionInfo[]>());
		}

		public override ServiceQueryResult<bool> ValidateRevisionPassphrase(Guid revisionId, string passphraseHash)
		{
			return Query(r => r.Value = _Browser.ValidatePassphrase(revisionId, passphraseHash), new ServiceQueryResult<bool>());
		}

		public override ServiceQueryResult<BackupFileInfo[]> GetRevisionDataFiles(UploadStorageType locationType, Guid revisionId)
		{
			return Query(r => r.Value = _Browser.GetDataFiles(revisionId), new ServiceQueryResult<BackupFileInfo[]>());
		}

		/// <summary>
		/// A refusal (the service's, or the storage's) is the result's error, and is logged.
		/// </summary>
		private TResult Query<TResult>(Action<TResult> body, TResult result)
			where TResult : ServiceQueryResult
		{
			try
			{
				body(result);
			}
			catch (Exception ex)
			{
				result.Error = ex.Message;
				result.FailReason = ServiceFailReason.Other;
				_ErrorManager.AddError(ex);
			}
			return result;
		}
	}
}
