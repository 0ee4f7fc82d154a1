using System.Collections.Generic;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards
{
	/// <summary>
	/// The revisions of a backup file as the restore wizard lists them, with the file's header.
	/// </summary>
	public class LocalRevisionSet
	{
		public readonly TransStorageInfo Header;

		public readonly List<SmallRevInfo> Revisions;

		public LocalRevisionSet(RevFileInfo file)
		{
			Header = file.StorageInfo;
			Revisions = new List<SmallRevInfo>(file.Revisions ?? new SmallRevInfo[0]);
		}
	}
}
