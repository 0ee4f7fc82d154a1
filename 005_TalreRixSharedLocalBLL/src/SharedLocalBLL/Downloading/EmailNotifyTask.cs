namespace TalreRix.SharedLocalBLL.Downloading
{
	/// <summary>
	/// Mails the outcome of its set; the queue's environment sends it.
	/// </summary>
	public class EmailNotifyTask : BaseTask
	{
		/// <summary>
		/// The ';'-separated addresses the mail goes to.
		/// </summary>
		public string Emails { get; set; }

		public bool ToConfiguredEmails { get; set; }

		public string SpecifiedEmails { get; set; }

		public EmailNotifyTask()
		{
		}

		public EmailNotifyTask(string emails, bool toConfiguredEmails, string specifiedEmails)
		{
			Emails = emails;
			ToConfiguredEmails = toConfiguredEmails;
			SpecifiedEmails = specifiedEmails;
		}

		public override UniversalTaskType Type
		{
			get { return UniversalTaskType.EmailNotify; }
		}
	}
}
