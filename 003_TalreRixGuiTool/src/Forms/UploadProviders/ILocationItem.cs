/*
 * One upload-location entry: checked state, packed settings, expiration and encryption setup, and
 * validation returning a string.
 */
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Forms.UploadProviders
{
	public interface ILocationItem
	{
		bool CheckedState { get; set; }

		Schedule2UploadLocationInfo GetPackInfo();

		void InitExpirationControl(bool displayDays, int count, int length);

		void SetAlreadyEncrypted(bool alreadyEncrypted, string passphrase);

		string ValidateData();
	}
}
