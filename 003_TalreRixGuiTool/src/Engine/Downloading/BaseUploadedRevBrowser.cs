/*
 * Abstract base for the revision browser of one storage location, covering the listing of uploaded
 * SQL Servers, their revisions by date range and backup type, the checking of a revision's
 * passphrase hash and the listing of a revision's data files; it adds no code of its own.
 */
using System;
using TalreRix.RepositoryBLL.RepoSections;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Engine.Downloading
{
	/// <summary>
	/// A revision browser of one storage location.
	/// </summary>
	public abstract class BaseUploadedRevBrowser : IUmsRevBrowser
	{
		public abstract ServiceQueryResult<UmsSqlServerInfo[]> GetAvailableSqlServers();

		public abstract ServiceQueryResult<CloudRevisionInfo[]> GetUploadedRevisions(int databaseId, int revCount, DateTime dtStart, DateTime dtEnd, BackupTypeFilter backupTypeFilter);

		public abstract ServiceQueryResult<bool> ValidateRevisionPassphrase(Guid revisionId, string passphraseHash);

		public abstract ServiceQueryResult<BackupFileInfo[]> GetRevisionDataFiles(UploadStorageType locationType, Guid revisionId);
	}
}
