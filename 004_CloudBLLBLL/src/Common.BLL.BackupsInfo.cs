/*
 * Upload totals for one summary, with counts as int and the two revision size totals as long.
 */
namespace CloudBLL.BLL
{
	public class BackupsUploadSummaryInfo
	{
		public int SQLServersUploaded { get; set; }
		public int DatabasesUploaded { get; set; }
		public int RevisionsUploaded { get; set; }
		public long TotalUploadedRevisionSize { get; set; }
		public long TotalUploadedRevisionVisibleSize { get; set; }
	}
}
