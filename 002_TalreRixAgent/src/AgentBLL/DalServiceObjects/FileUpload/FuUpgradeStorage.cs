namespace TalreRix.AgentBLL.DalServiceObjects.FileUpload
{
	/// <summary>
	/// The files-upload settings storage's scripts. Its tables come with the jobs that use them; until then each
	/// step only raises the version.
	/// </summary>
	public class FuUpgradeStorage : IUpgradeStorage
	{
		public string GetScript(int version)
		{
			return null;
		}
	}
}
