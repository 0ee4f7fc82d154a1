using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Runs DBCC CHECKDB on, or drops, the database of ConnectionSettings after the restore.
	/// </summary>
	public class RunSqlScriptTask : BaseTask
	{
		public ConnectionSettings ConnectionSettings { get; set; }

		public SqlScriptTaskType ScriptType { get; set; }

		public RunSqlScriptTask()
		{
		}

		public RunSqlScriptTask(ConnectionSettings connectionSettings, SqlScriptTaskType scriptType)
		{
			ConnectionSettings = connectionSettings;
			ScriptType = scriptType;
		}

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.RunSqlScript; }
		}
	}
}
