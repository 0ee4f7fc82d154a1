using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.TabbedDialogs.RestoreOptionsDialog
{
	/// <summary>
	/// What the target database fixes of the options: only over an online database is
	/// overwriting a choice (over none, or one left restoring, there is nothing to replace).
	/// </summary>
	internal class SomeRestoreOptions
	{
		public bool CanChangeReplaceDb;

		public bool ReplaceDb;

		public static SomeRestoreOptions LoadFromRestoreSettings(RestoreOptionsData data)
		{
			var database = data.DatabaseProperties;
			bool online = database != null && database.State == DatabaseState.Normal;
			return new SomeRestoreOptions
			{
				CanChangeReplaceDb = online,
				ReplaceDb = online && data.RestoringSettings.Replace
			};
		}
	}
}
