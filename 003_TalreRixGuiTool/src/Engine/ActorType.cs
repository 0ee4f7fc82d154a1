using System;

namespace TalreRix.GuiTool.Engine
{
	/// <summary>
	/// Indicate type of owner for remote control account (Console or Agent)
	/// </summary>
	public enum ActorType
	{
		/// <summary>
		/// Default value for an owner that has not been determined.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Management Console
		/// </summary>
		Console = 1,
		/// <summary>
		/// Agent Service
		/// </summary>
		Agent = 2
	}
}
