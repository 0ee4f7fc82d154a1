namespace TalreRix.SharedLocalBLL.DALSerializable
{
	/// <summary>
	/// What a download does with a file that already exists where it goes.
	/// </summary>
	public enum OverwriteFilesVariant
	{
		Overwrite,
		KeepExisting
	}
}
