/*
 * Flags enum whose only member is zero, so HasFlag(All) is always true.
 */
using System;

namespace TalreRix.GuiTool.Engine
{
	[Flags]
	public enum AgentFeatures
	{
		All = 0
	}
}
