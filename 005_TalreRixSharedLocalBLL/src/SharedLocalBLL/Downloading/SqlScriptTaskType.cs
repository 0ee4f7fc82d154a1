namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// What a RunSqlScriptTask runs on the restored database.
	/// </summary>
	public enum SqlScriptTaskType
	{
		RunCheckDb,
		DropDb
	}
}
