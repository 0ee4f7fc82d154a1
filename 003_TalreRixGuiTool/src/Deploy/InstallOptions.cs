namespace TalreRix.GuiTool.Deploy
{
	/// <summary>
	/// Container for install path and launch parameters.
	/// </summary>
	internal class InstallOptions
	{
		public string Port;
		public bool InstallForAllUsers;

	}

}
