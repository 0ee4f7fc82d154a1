namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database's state on its server, from sys.databases' state_desc.
	/// </summary>
	public enum DatabaseState
	{
		Normal,
		Restoring,
		Offline,
		Other
	}
}
