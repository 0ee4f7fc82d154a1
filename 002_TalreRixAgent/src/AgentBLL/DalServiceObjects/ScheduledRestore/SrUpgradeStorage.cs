namespace TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore
{
	/// <summary>
	/// The scheduled-restore settings storage's scripts. Its tables come with the jobs that use them; until then each
	/// step only raises the version.
	/// </summary>
	public class SrUpgradeStorage : IUpgradeStorage
	{
		public string GetScript(int version)
		{
			return null;
		}
	}
}
