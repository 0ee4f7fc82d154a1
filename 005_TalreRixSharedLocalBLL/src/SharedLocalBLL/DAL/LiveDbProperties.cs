using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database as its SQL Server shows it now (one row of sys.databases).
	/// </summary>
	[Serializable]
	public class LiveDbProperties
	{
		public string Name;

		public DatabaseState State;

		public string RecoveryModel;

		public bool IsReadOnly;

		public bool IsInStandBy;

		public bool IsModelSimple
		{
			get { return string.Compare(RecoveryModel, "SIMPLE", true) == 0; }
		}
	}
}
