/*
 * The four backup wizard pages, and RevToFileMode, which is either Append or Overwrite.
 */
namespace TalreRix.GuiTool.Wizards.Backup
{
	public enum WizardPage
	{
		SelectDb,
		BackupOptions,		
		UploadOptions,
		Summary
	}

    public enum RevToFileMode
    {
        Append,
        Overwrite
    }
}
