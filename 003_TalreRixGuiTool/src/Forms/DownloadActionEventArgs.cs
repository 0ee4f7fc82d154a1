using System;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// An action chosen on a task of the download or restore list.
	/// </summary>
	public class DownloadActionEventArgs : EventArgs
	{
		public readonly DownloadListAction Action;

		public readonly QueuedTaskInfo Data;

		public DownloadActionEventArgs(DownloadListAction action, QueuedTaskInfo data)
		{
			Action = action;
			Data = data;
		}
	}
}
