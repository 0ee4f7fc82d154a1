using System;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// A revision by its file and its id in that file; FileName is empty for the file at hand.
	/// </summary>
	[Serializable]
	public class RevisionIntKey
	{
		public readonly string FileName;
		public readonly int Id;

		public RevisionIntKey(string fileName, int id)
		{
			FileName = fileName;
			Id = id;
		}
	}
}
