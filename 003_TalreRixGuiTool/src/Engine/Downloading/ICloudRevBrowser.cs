using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine.Downloading
{
	/// <summary>
	/// A browser of the vendor's cloud storage, which knows the data files of uploaded databases.
	/// </summary>
	public interface ICloudRevBrowser
	{
		ServiceQueryResult<UmsForAgent.DbDataFilesInfo[]> GetDataFilesForDbs(ScheduledRestoreTask task);
	}
}
