/*
 * One revision queued for download, with its repository location, DownloadListStatus and retrieval
 * mode.
 */
using System;

namespace CloudBLL.BLL
{
	public class DownloadListInfo
	{
		public DownloadListInfo()
		{
			MaxNumberOfRevisionsRequested = false;
		}

		public Guid RevisionId { get; set; }
		public DateTime RevisionDateCreated { get; set; }
		public bool MaxNumberOfRevisionsRequested { get; set; }
		public string DownloadKey { get; set; }

		public string RepositoryURL { get; set; }
		public Guid RepositoryId { get; set; }
		public Guid RepositoryDiskId { get; set; }
		/// <summary>
		/// Until it is assigned, Status holds 0, which is not a named DownloadListStatus value.
		/// </summary>
		public DownloadListStatus Status { get; set; }
		public RevRetrievingMode DownloadMode { get; set; }
	}
}
