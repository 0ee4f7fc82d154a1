using System.Linq;
using TalreRix.GuiTool.Wizards.Views;

namespace TalreRix.GuiTool.Wizards.Restore.Models
{
	/// <summary>
	/// The SQL Server (registered with an agent) and the name of the database to restore into.
	/// </summary>
	internal class SelectTargetDbModel : WizardPageBaseModel
	{
		private readonly RestoreWizardData _Data;
		private readonly SelectDbPageView _View;

		public SelectTargetDbModel(RestoreWizardData data, SelectDbPageView view)
			: base(view)
		{
			_Data = data;
			_View = view;
		}

		public override string Title { get { return "Target database"; } }
		public override string Description { get { return "Choose the SQL Server and the name of the database to restore."; } }
		public override int Key { get { return (int)WizardPage.SelectDb; } }
		public override int PrevPageKey { get { return -1; } }
		public override int NextPageKey { get { return (int)(_Data.Immutable ? WizardPage.SelectLocalRevision : WizardPage.SelectSourceType); } }

		public override void Load(IWizardInformer informer)
		{
			var names = _Data.Agents.GetSqlServers().Select(x => x.SqlServerInfo.Name).ToList();
			string selected = _Data.SqlServerActor == null ? null : _Data.SqlServerActor.SqlServerInfo.Name;
			// Filled once: filled again after Back, under Mono the list selects its server without
			// applying the registration's login, showing the service's account.
			if (string.IsNullOrEmpty(_View.controlSourceDb.InstanceName))
				_View.controlSourceDb.FillInstances(names, _Data.Agents, true, false, selected);
			_View.controlSourceDb.DatabaseName = _Data.InitialDatabaseName;
			base.Load(informer);
		}

		public override bool Validate(IWizardInformer informer)
		{
			string message = _View.controlSourceDb.ValidateFieldsMsg();
			if (string.IsNullOrEmpty(message) && string.IsNullOrEmpty(_View.controlSourceDb.DatabaseName))
				message = "Please specify the name of the database to restore.";
			if (string.IsNullOrEmpty(message) && (_Data.SqlServerActor == null || _Data.SelectedAgent == null || !_Data.SelectedAgent.CanExecuteQueries()))
				message = "The SQL Server is not registered with a running agent.";
			if (!string.IsNullOrEmpty(message))
			{
				informer.ShowInformation(message);
				return false;
			}
			return true;
		}

		public override void Save()
		{
			base.Save();
			_Data.SetTargetServer(_Data.SqlServerActor.SqlServerInfo, _View.controlSourceDb.DatabaseName);
			_Data.InitialDatabaseName = _View.controlSourceDb.DatabaseName;
			// A revision chosen already (the backup history's Restore) needs the helper of the
			// agent now chosen.
			if (_Data.Immutable)
				_Data.InitActors(ParentForm);
		}
	}
}
