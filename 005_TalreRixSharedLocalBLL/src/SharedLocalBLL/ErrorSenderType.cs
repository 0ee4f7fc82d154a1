namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Who sends an error report.
	/// </summary>
	public enum ErrorSenderType
	{
		Agent,
		EmailByApi
	}
}
