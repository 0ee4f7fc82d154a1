namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// The state a restored database is left in: RESTORE ... WITH RECOVERY, NORECOVERY or STANDBY.
	/// </summary>
	public enum RestoreRecoveryType
	{
		WithRecovery,
		WithNoRecovery,
		WithStandby
	}
}
