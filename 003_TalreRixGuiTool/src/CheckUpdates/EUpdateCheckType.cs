namespace TalreRix.GuiTool.CheckUpdates
{
	/// <summary>
	/// Settings that define whenever to check for updates
	/// </summary>
	public enum EUpdateCheckType
	{
		 /// <summary>
		 /// Stored values; changing the numbers breaks settings that were already saved.
		 /// </summary>
		 NoCheck = 0,
		 AskBeforeCheck = 1,
		 SilentCheck = 2
	}
}
