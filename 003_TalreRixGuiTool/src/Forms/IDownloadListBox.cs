using System;
using System.Collections.Generic;
using TalreRix.SharedLocalBLL.Downloading;

namespace TalreRix.GuiTool.Forms
{
	/// <summary>
	/// Functionality required to update list of download/restoring tasks and subscribe to their events
	/// </summary>
	public interface IDownloadListBox
	{
		/// <summary>
		/// Text shown when the list has no items.
		/// </summary>
		void SetEmptyText(string text);

		/// <summary>
		/// Replaces the list contents; emptyText is used when items is empty. onLocalServer tells
		/// whether the tasks run on this machine.
		/// </summary>
		void InitItems(IList<QueuedTaskInfo> items, bool onLocalServer, string emptyText);

		event EventHandler<DownloadActionEventArgs> ActionClicked;
	}
}
