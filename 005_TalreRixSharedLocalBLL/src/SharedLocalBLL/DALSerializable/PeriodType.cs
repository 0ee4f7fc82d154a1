namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// The unit of a rescan period; the settings page lists them in this order from 1.
	/// </summary>
	public enum PeriodType
	{
		Hour = 1,
		Minute = 2
	}
}
