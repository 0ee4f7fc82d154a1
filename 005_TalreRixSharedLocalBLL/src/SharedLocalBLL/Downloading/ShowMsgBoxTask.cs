namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Tells the user the outcome of its set; the queue's environment shows it.
	/// </summary>
	public class ShowMsgBoxTask : BaseTask
	{
		/// <summary>
		/// The set's outcome, given by the queue when the task runs.
		/// </summary>
		public string Message { get; set; }

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.ShowMsgBox; }
		}
	}
}
