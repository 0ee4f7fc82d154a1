namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Mails the outcome of its set; the queue's environment sends it.
	/// </summary>
	public class EmailNotifyTask : BaseTask
	{
		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.EmailNotify; }
		}
	}
}
