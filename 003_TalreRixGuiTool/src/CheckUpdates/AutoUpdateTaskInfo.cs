/*
 * Delegate types for task progress and task state-change events, plus four task states numbered
 * 0–3.
 */
using System;
using System.ComponentModel;

namespace TalreRix.GuiTool.CheckUpdates
{
	internal delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);
	internal delegate void TaskStateChangedEventHandler(object sender, TaskArgs e);

	internal enum TaskStatus
	{
		Pending		= 0,
		Progress	= 1,
		Success		= 2,
		Failed		= 3
	}
}
