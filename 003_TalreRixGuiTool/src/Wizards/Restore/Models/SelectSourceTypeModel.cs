/*
 * Page for choosing the revision source in the restore wizard. Its next page depends on the source
 * type stored in the shared data.
 */
using TalreRix.GuiTool.Wizards.Models;
using TalreRix.GuiTool.Wizards.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	internal class SelectSourceTypeModel : BaseSelectRevSourceTypeModel
	{
		public SelectSourceTypeModel(RestoreWizardData data, SelectRevSourceTypeView content)
			: base(data, content)
		{
		}

		public override int Key { get { return (int)WizardPage.SelectSourceType; } }
		public override int PrevPageKey { get { return (int)WizardPage.SelectDb; } }
		public override int NextPageKey
		{
			get
			{
				// For example, SqlCloudRev goes to Login and FtpRev goes to
				// SelectUploadedRevision. Any other type, local files included, goes to
				// SelectLocalRevision.
				switch (_Data.RevisionInfo.SourceType)
				{
					case RevSourceType.SqlCloudRev: return (int)WizardPage.Login;
					case RevSourceType.FtpRev: return (int)WizardPage.SelectUploadedRevision;
					default: return (int)WizardPage.SelectLocalRevision;
				}
			}
		}
	}
}
