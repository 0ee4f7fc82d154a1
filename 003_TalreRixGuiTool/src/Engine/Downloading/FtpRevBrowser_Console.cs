/*
 * Lists uploaded SQL servers and revisions, validates revision passphrases and lists revision
 * files for one location fixed at construction. Each override passes its arguments straight to the
 * service manager and returns that result unchanged. The server, revision and passphrase queries
 * carry the stored location id. The file-list query is keyed only by storage type and revision id.
 */
using System;
using TalreRix.RepositoryBLL;
using RepoSections = TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Engine.Downloading
{
	public class FtpRevBrowser_Console : BaseUploadedRevBrowser
	{
		/// <summary>
		/// Set once in the constructor and sent with every location-scoped query below, so one
		/// instance serves one location.
		/// </summary>
		private readonly int _LocationId;
		private readonly IServiceManager_10 QueryExecutor;

		public FtpRevBrowser_Console(
			IServiceManager_10 queryExecutor,
			int locationId )
		{
			QueryExecutor = queryExecutor;
			_LocationId = locationId;
		}

		public override ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers()
		{
			var ssq = QueryExecutor.GetUploadedSqlServers_OnPassiveLocation( _LocationId );
			return ssq;
		}

		public override ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions( int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter )
		{
			var revsResult = QueryExecutor.GetUploadedRevisions_OnPassiveLocation( _LocationId, databaseId, revCount, dtStart, dtEnd, backupTypeFilter );
			return revsResult;
		}

		public override ServiceQueryResult<bool> ValidateRevisionPassphrase( Guid revisionId, string passphraseHash )
		{
			var result = QueryExecutor.ValidateRevisionPassphrase( _LocationId, revisionId, passphraseHash );
			return result;
		}

		public override ServiceQueryResult<RepoSections.BackupFileInfo[]> GetRevisionDataFiles( UploadStorageType locationType, Guid revisionId )
		{
			// Unlike the three methods above, this call does not include _LocationId.
			var filesResult = QueryExecutor.GetRevisionFileList( locationType, revisionId );
			return filesResult;
		}
	}
}
