namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Available links for MessageWindow forms
	/// </summary>
	public enum LinkAction
	{
		/// <summary>
		/// The numbering starts at 1, so default(LinkAction) is 0 and names no action.
		/// </summary>
		UpdateSpSet							= 1,
		CheckUpdates						= 2,
		AddInstance							= 3,

		GotoSite_UpgradePlanForRemoteAdministration = 4,
		Activate							= 5,
		UpdateAccountStatus					= 6,

		StartService						= 7
	}
}
