/*
 * Actions a dashboard banner can trigger, storage that reads, resets and saves one integer per
 * banner id, and a URL property contract.
 */
namespace TalreRix.GuiTool.Engine.Dashboard
{
	public enum BannerAction
	{
		Dismiss = 0,
		Login	= 1,
		UpgradeToAzure = 2,
		Url = 3,
		CheckUpdates = 4
	}

	public interface IBannerInfoSaver
	{
		int GetValue(TalreRix.SharedLocalBLL.DAL.BannerId bannerId);

		void Reset(TalreRix.SharedLocalBLL.DAL.BannerId bannerId);

		void Save(TalreRix.SharedLocalBLL.DAL.BannerId bannerId, int value);
	}

	public interface IContainUrl
	{
		string Url 
		{
			get; 
		}
	}
}
