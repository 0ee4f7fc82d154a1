using System;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A database as its SQL Server reports it now.
	/// </summary>
	[Serializable]
	public class LiveDbProperties
	{
		public string Name;
		public DatabaseState State;
		public bool IsReadOnly;
		public bool IsInStandBy;

		/// <summary>
		/// The database's recovery model is SIMPLE (its log needs no tail backup before a restore).
		/// </summary>
		public bool IsModelSimple;

		/// <summary>
		/// A database list (the backup wizard's combo) shows its name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
