using System;

namespace TalreRix.SharedLocalBLL.Downloading
{
	[Serializable]
	public enum UniversalTaskType
	{
		DownloadBackup,
		RestoreBackup,
		EmailNotify,
		ShowMsgBox,
		ValidateIntegrity,
		RunSqlScript,
		DeleteFile,
		// download: the Download Manager's name of the verification
		VerifyBackup = ValidateIntegrity
	}
}
