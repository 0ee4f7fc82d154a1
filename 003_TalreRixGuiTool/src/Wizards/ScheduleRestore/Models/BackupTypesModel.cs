/*
 * Handles a schedule-restore wizard page that sits between a source page and the TargetSqlServer
 * page. Its Back target depends on the source type stored in the shared ScheduleRestoreWizardData.
 * Loading the page refreshes its BackupTypesView before the base load runs.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Wizards.ScheduleRestore.Views;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Wizards.ScheduleRestore.Models
{
	/// <summary>
	/// BackupTypes view of the wizard.
	/// </summary>
	internal class BackupTypesModel: WizardPageBaseModel
	{
		private readonly ScheduleRestoreWizardData _Data;

		#region WizardPageBaseModel Members

		public override string Title
        {
            get { return "<Title>"; }
        }

        public override string Description
        {
            get { return "<Description>"; }
        }

        public override Int32 Key
        {
            get 
			{
				return WizardPage.BackupTypes.GetHashCode();
			}
        }

        public override Int32 PrevPageKey
        {
            get 
			{
				// Back returns to the page for the chosen source type: Folder, SqlCloud or Ftp.
				// Any other RevSourceType throws NotSupportedException.
				switch(_Data.Parameters.SourceType)
				{
					case RevSourceType.Folder:
						// Browse source page
						return WizardPage.SourceTypeFolder.GetHashCode();

					case RevSourceType.SqlCloud:
						// SQL Cloud page
						return WizardPage.SourceTypeSqlCloud.GetHashCode();

					case RevSourceType.Ftp:
						// FTP page
						return WizardPage.SourceTypeFtp.GetHashCode();

					default:
						throw new NotSupportedException();
				}
			}
        }

        public override Int32 NextPageKey
        {
            get 
			{
				return WizardPage.TargetSqlServer.GetHashCode();
			}
        }

		#endregion
		

		public BackupTypesModel(ScheduleRestoreWizardData data, UserControl content) 
			: base(content)
		{
			_Data = data;			
		}


		#region WizardPageBaseModel Members

		public override bool Validate(IWizardInformer informer)
		{
			return true;
		}

		public override void Load(IWizardInformer informer)
		{
			// The constructor accepts any UserControl, so this cast throws InvalidCastException
			// unless the content is a BackupTypesView.
			BackupTypesView view = (BackupTypesView)Content;

			view.UpdateView();

			base.Load(informer);
		}

		#endregion

	}
}
