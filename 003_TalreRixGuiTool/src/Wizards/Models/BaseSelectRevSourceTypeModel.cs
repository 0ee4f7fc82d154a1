/*
 * Abstract wizard page for choosing where the backup comes from. Its description depends on
 * whether the wizard restores or downloads. Validation always passes. A long load fetches FTP
 * servers only while none are stored, then refreshes the view on the form's GUI thread. The page
 * action initializes the wizard data's actors for the parent form.
 */
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Models
{
	public abstract class BaseSelectRevSourceTypeModel : WizardPageBaseModel
	{
		protected readonly BaseDownloadRestoreWizardData _Data;
		protected readonly SelectRevSourceTypeView _Content;

		public override string Title
		{
			get { return "Backup source"; }
		}

		public override string Description
		{
			get
			{
				string operation = (_Data.IsRestoreWizard) ? "restore" : "download";		
				return "Where is backup you want to " + operation;
			}
		}

		public BaseSelectRevSourceTypeModel( BaseDownloadRestoreWizardData data, SelectRevSourceTypeView content )
			: base( content )
		{
			_Data = data;
			_Content = content;
		}

		public override bool Validate( IWizardInformer informer )
		{
			return true;
		}

		public override bool LongLoad { get { return true; } }

		public override void Load( IWizardInformer informer )
		{
			// When FtpServers is already set, both the fetch and the view refresh are skipped.
			if ( _Data.FtpServers == null )
			{
				_Data.GetFtpServers();
				// LoadContent is routed through ThreadGuiWorker with the parent form rather than
				// called directly.
				ThreadGuiWorker.Invoke( _Content.ParentForm, () => {
					_Content.LoadContent();
				} );
			}
		}

		public override bool HasAction { get { return true; } }

		public override bool ExecuteAction( IWizardInformer informer )
		{
			// Always reports success; nothing here checks whether actor setup worked.
			_Data.InitActors( ParentForm );
			return true;
		}
	}
}
