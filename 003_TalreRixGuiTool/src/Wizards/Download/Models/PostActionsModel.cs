/*
 * Page model for the download wizard step that sets actions after a backup is downloaded, placed
 * between the Destination and Summary pages. Load fetches email settings into the shared
 * DownloadWizardData and refreshes the view; Validate checks the chosen actions for missing or
 * malformed input, and ExecuteAction then checks the passphrase of an encrypted revision.
 * Subclasses reach the data through the protected _Data field.
 */
using System;
using System.Windows.Forms;
using TalreRix.GuiTool.Utils;
using TalreRix.GuiTool.Wizards.Download.Pages;

namespace TalreRix.GuiTool.Wizards.Download.Models
{
	class PostActionsModel : WizardPageBaseModel
	{
		protected readonly DownloadWizardData _Data;

		public PostActionsModel( DownloadWizardData data, UserControl panel ) : base( panel )
		{
			_Data = data;
		}

		public override bool LongLoad
		{
			get
			{
				return true;
			}
		}

		public override void Load( IWizardInformer informer )
		{
			_Data.GetEmailSettings();

			var content = (PostActionsView)Content;
			ThreadGuiWorker.Invoke( content.ParentForm, ( MethodInvoker )(() => content.UpdateView())  );
		}

		public override string Title
		{
			get
			{
				return "Additional actions";
			}
		}

		public override string Description
		{
			get
			{
				return "Specify the additional actions when backup is downloaded";
			}
		}

		public override int Key
		{
			get
			{
				return (int)WizardPage.PostActions;
			}
		}

		public override int PrevPageKey
		{
			get
			{
				return (int)WizardPage.Destination;
			}
		}

		public override int NextPageKey
		{
			get
			{
				return (int)WizardPage.Summary;
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first problem, showing a message: passphrase when
		/// verifying or restoring an encrypted revision, restore settings, then email recipients.
		/// </summary>
		public override bool Validate( IWizardInformer informer )
		{
			if ( _Data.ValidateIntegrity || _Data.RestoreDb )
			{
				if ( _Data.RevisionInfo.NeedDecrypt && string.IsNullOrEmpty( _Data.PassPhrase ) )
				{
					informer.ShowInformation( "Please specify the passphrase" );
					return false;
				}
			}

			if ( _Data.RestoreDb )
			{
				// Restoring needs connection settings naming a database and restoring settings to
				// be present.
				if ( _Data.ConnectionSettings == null ||
				    string.IsNullOrEmpty( _Data.ConnectionSettings.Database ) ||
				    _Data.RestoringSettings == null )
				{
					informer.ShowInformation( "Please configure restore options." );
					return false;
				}
			}

			if ( _Data.SendEmail )
			{
				if ( !_Data.SendToConfiguredEmails && !_Data.SendEmailToSpecifiedAdresses )
				{
					informer.ShowInformation( "Please specify notification recipients." );
					return false;
				}

				if ( _Data.SendEmailToSpecifiedAdresses )
				{
					if ( string.IsNullOrEmpty( _Data.SpecifiedEmails ) )
					{
						informer.ShowInformation( "Please specify notification recipients." );
						return false;
					}

					// Addresses are split on semicolons with empty pieces dropped, e.g. "one;;two"
					// gives two entries, each checked by EmailValidator.
					var emails = _Data.SpecifiedEmails.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries );
					foreach ( var email in emails )
					{
						var adrIsOk = EmailValidator.Validate( email );
						if ( !adrIsOk )
						{
							informer.ShowInformation( string.Format( "The specified email address is not valid: {0}", email ) );
							return false;
						}
					}
				}

				if ( _Data.SendToConfiguredEmails )
				{
					// Configured recipients need an email settings object with a non-empty
					// DefaultEmailList.
					if ( _Data.EmailSettings == null || string.IsNullOrEmpty( _Data.EmailSettings.DefaultEmailList ) )
					{
						informer.ShowInformation( "Please configure notification settings." );
						return false;
					}
				}
			}

			return true;
		}

		public override bool HasAction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Validate only checks that a passphrase is present; here it is checked against the
		/// encrypted revision with useRestorePassphrase false, and a failed check returns false.
		/// </summary>
		public override bool ExecuteAction( IWizardInformer informer )
		{
			if ( _Data.ValidateIntegrity || _Data.RestoreDb )
			{
				if ( _Data.RevisionInfo.NeedDecrypt )
				{
					//проверяем, что пасс к шифрованой копии верный'
					var checkOk = _Data.ValidateRevisionPassphrase( informer, useRestorePassphrase: false );
					if ( !checkOk )
					{
						return false;
					}
				}
			}
            return true;
		}
	}
}
