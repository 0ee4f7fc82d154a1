namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Indicates operation that user want to do on the customer portal
	/// </summary>
	public enum LoginToCustomerPortal_Action
	{
		/// <summary>
		/// Nothing
		/// </summary>
		Unknown	= 0,
		Login	= Unknown,
		/// <summary>
		/// Purchase Plan
		/// </summary>
		Purchase = 1,
		/// <summary>
		/// Upgrade Plan
		/// </summary>
		Upgrade  = 2,
		/// <summary>
		/// Renew Plan
		/// </summary>
		Renew    = 3
	}
}
