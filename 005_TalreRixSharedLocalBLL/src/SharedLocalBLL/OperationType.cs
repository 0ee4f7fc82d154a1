namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// What is done with a revision of a revision file.
	/// </summary>
	public enum OperationType
	{
		Restore,
		Convert
	}
}
