namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Tells the user the outcome of its set; the queue's environment shows it.
	/// </summary>
	public class ShowMsgBoxTask : BaseTask
	{
		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.ShowMsgBox; }
		}
	}
}
