/*
 * Lists uploaded SQL servers and revisions, validates passphrases and lists revision files. It
 * uses the service manager's overloads that take no location id. Each method returns the manager's
 * result as it is. The class also implements ICloudRevBrowser, which adds a lookup of per-database
 * data files for a scheduled restore task.
 */
using System;
using TalreRix.RepositoryBLL;
using RepoSections = TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Engine.Downloading
{
	public class UmsRevBrowser_Console : BaseUploadedRevBrowser, ICloudRevBrowser
	{
		private readonly IServiceManager_10 QueryExecutor;

		public UmsRevBrowser_Console( IServiceManager_10 queryExecutor )
		{
			QueryExecutor = queryExecutor;
		}

		public override ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers()
		{
			var ssq = QueryExecutor.GetUploadedSqlServers();
			return ssq;
		}

		public override ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions( int databaseId, int iRevCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter )
		{
			// Same parameters as the FTP browser's query, minus the location id; iRevCount is
			// passed unchanged.
			var revsResult = QueryExecutor.GetUploadedRevisions( databaseId, iRevCount, dtStart, dtEnd, backupTypeFilter );
			return revsResult;
		}

		public override ServiceQueryResult<bool> ValidateRevisionPassphrase( Guid revisionId, string passphraseHash )
		{
			// Passes the literal 0 in the slot where the FTP browser passes its stored location
			// id.
			return QueryExecutor.ValidateRevisionPassphrase( 0, revisionId, passphraseHash );
		}

		public override ServiceQueryResult<RepoSections.BackupFileInfo[] > GetRevisionDataFiles( UploadStorageType locationType, Guid revisionId )
		{
			var filesResult = QueryExecutor.GetRevisionFileList( locationType, revisionId );
			return filesResult;
		}

		/// <summary>
		/// The only member outside the base class; the task is forwarded unchanged and nothing is
		/// cached.
		/// </summary>
		public ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]> GetDataFilesForDbs( ScheduledRestoreTask task )
		{
			var dataFilesResult = QueryExecutor.GetDataFilesForDbs( task );
			return dataFilesResult;
		}
	}
}
