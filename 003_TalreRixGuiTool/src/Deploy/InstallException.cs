using System;

namespace TalreRix.GuiTool.Deploy
{
	/// <summary>
	/// An agent installation that failed: the reason, and the error behind it where there is one.
	/// </summary>
	internal class InstallException : Exception
	{
		public InstallException( string message, Exception innerException )
			: base( message, innerException )
		{
		}
	}
}
