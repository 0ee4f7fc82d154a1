using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	/// <summary>
	/// A page of the wizard whose view shows the task's values when it loads and writes them back
	/// before it is checked; CheckPage answers what is wrong, or null.
	/// </summary>
	internal abstract class ScheduleRestorePageModel : WizardPageBaseModel
	{
		protected readonly ScheduleRestoreWizardData _Data;

		protected ScheduleRestorePageModel(ScheduleRestoreWizardData data, UserControl content)
			: base(content)
		{
			_Data = data;
		}

		public override void Load(IWizardInformer informer)
		{
			((IScheduleRestoreView)Content).UpdateView();
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			((IScheduleRestoreView)Content).Apply();
			string message = CheckPage();
			if (message == null)
				return true;
			informer.ShowInformation(message);
			return false;
		}

		protected virtual string CheckPage()
		{
			return null;
		}

		/// <summary>
		/// The source page of the task's source type.
		/// </summary>
		protected int SourcePageKey
		{
			get
			{
				switch (_Data.Parameters.SourceType)
				{
					case SharedLocalBLL.DAL.RevSourceType.Ftp:
						return (int)WizardPage.SourceTypeFtp;
					case SharedLocalBLL.DAL.RevSourceType.SqlCloud:
						return (int)WizardPage.SourceTypeSqlCloud;
					default:
						return (int)WizardPage.SourceTypeFolder;
				}
			}
		}
	}
}
