using System;

namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// A revision by the file it is in and its id there (SmallRevInfo.IdInFile).
	/// </summary>
	[Serializable]
	public class RevisionIntKey
	{
		public string FileName;

		public int IdInFile;

		public RevisionIntKey()
		{
		}

		public RevisionIntKey(string fileName, int idInFile)
		{
			FileName = fileName;
			IdInFile = idInFile;
		}
	}
}
