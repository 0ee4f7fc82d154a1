namespace TalreRix.AgentBLL.DalServiceObjects
{
	/// <summary>
	/// The upgrade scripts of one storage.
	/// </summary>
	public interface IUpgradeStorage
	{
		/// <summary>
		/// The SQL that raises the schema from version - 1 to version; null when that step changes
		/// no table.
		/// </summary>
		string GetScript(int version);
	}
}
