using System;
using System.Diagnostics;
using TalreRix.AgentBLL;
using TalreRix.AgentBLL.DAL;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Forms;
using TalreRix.GuiTool.Forms.NagScreen;
using TalreRix.GuiTool.Wizards;
using TalreRix.GuiTool.Wizards.Activation;
using TalreRix.GuiTool.Wizards.Activation.Views;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Features;
using TalreRix.Tests.Gui;
using Xunit;
using static TalreRix.Tests.Dashboard.DashboardTests;

namespace TalreRix.Tests.Account
{
	/// <summary>
	/// The account's state as the agent (under mono-service, its own data folder and a free port)
	/// hands it to the GUI; the state is written into the agent's storage as activation stores it.
	/// </summary>
	[Collection("Process environment")]
	public class AccountTests : IDisposable
	{
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-account-tests-" + Guid.NewGuid());
		readonly LocalAgentAdapter _Adapter = new LocalAgentAdapter();
		readonly AgentListStore _Store;
		Process _StandIn;

		/// <summary>
		/// The agent's account work in this process, asking the cloud stand-in (started on a free
		/// port) in the agent's storage.
		/// </summary>
		AccountActivator StartStandIn()
		{
			int port = AgentConnectorTests.FreePort();
			_StandIn = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudStandIn.exe"), port, Path.Combine(_Folder, "cloud")))
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_StandIn.StandardOutput.ReadLine();
			return new AccountActivator(SettingsStorage.Open().Configuration, string.Format("http://127.0.0.1:{0}/AuthenticationService.asmx", port));
		}

		public AccountTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(_Folder, "eventlog"));
			new AgentConfigSettings { Port = AgentConnectorTests.FreePort() }.Save(AgentConfigSettings.GetDefaultFileName());
			Assert.Null(_Adapter.StartService().ErrorMessage);
			_Store = new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME));
			Register.RegistrationTests.WaitUntilAnswered(_Store.LocalAgent);
		}

		public void Dispose()
		{
			if (_StandIn != null)
			{
				_StandIn.Kill();
				_StandIn.Dispose();
			}
			_Adapter.StopService();
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		static string Date(DateTime utc)
		{
			return utc.ToString("s", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A trial in force opens what the plan gates, but nothing that needs the cloud storage
		/// while the quota is 0; About shows the plan. Once the trial is over the gates shut.
		/// </summary>
		[Fact]
		public void TheAccountStateOpensThePlansGatesAndAboutShowsThePlan()
		{
			var agent = _Store.LocalAgent;
			Assert.False(agent.Features.CanDo(QuotaCanDo.ManageScheduledbackups));

			SetAccountState(101, "7");
			SetAccountState(102, "1");
			SetAccountState(103, Date(DateTime.UtcNow.AddDays(10).Date));
			agent.RefreshStatus();

			Assert.Equal(AgentStatus.Active, agent.Status);
			Assert.True(agent.Features.CanDo(QuotaCanDo.ManageScheduledbackups));
			Assert.False(agent.Features.CanDo(QuotaCanDo.UploadBackup));
			Assert.Equal("Trial", agent.Features.Info.CurrentPlan.PlanName);
			Assert.InRange(agent.Features.Info.TrialOrSubscriptionRemainingDaysCount, 10, 11);
			using (var about = new AboutForm(agent))
			{
				about.Show();
				var license = about.Controls.Find("labelLicenseText", true).Single();
				Assert.StartsWith("Trial Plan subscription (trial until ", license.Text);
			}

			SetAccountState(106, "1000");
			SetAccountState(103, Date(DateTime.UtcNow.AddDays(-1)));
			agent.RefreshStatus();
			Assert.False(agent.Features.CanDo(QuotaCanDo.ManageScheduledbackups));
			Assert.Equal("Trial", agent.Features.Info.PreviousPlan.PlanName);
		}
	
		/// <summary>
		/// The nag screen follows the account's state: a trial in force tells its days left; a
		/// trial that is over is told once (the user's registry keeps it shown).
		/// </summary>
		[Fact]
		public void TheNagScreenTellsTheTrialAndAnEndedTrialOnlyOnce()
		{
			var agent = _Store.LocalAgent;
			SetAccountState(101, "7");
			SetAccountState(102, "1");
			SetAccountState(103, Date(DateTime.UtcNow.AddDays(3)));
			agent.RefreshStatus();
			Assert.Equal(NagScreenMode.TrialIsActive, MainForm.GetNagScreenMode(agent.Features.Info));
			using (var nag = new NagScreenForm(new NagScreenViewModel(agent, NagScreenMode.TrialIsActive)))
			{
				nag.Show();
				Assert.Contains("Trial plan is over soon: only 3 days are left", nag.Controls.Find("rtbNagText", true).Single().Text);
				Assert.Equal("Purchase", nag.Controls.Find("buttonAction", true).Single().Text);
			}

			SetAccountState(103, Date(DateTime.UtcNow.AddDays(-1)));
			agent.RefreshStatus();
			Assert.Equal(NagScreenMode.TrialIsOver, MainForm.GetNagScreenMode(agent.Features.Info));
			var over = new NagScreenViewModel(agent, NagScreenMode.TrialIsOver);
			Assert.Contains("your plan is now Free", over.GetNagText());
			over.SaveDataToReg();
			try
			{
				Assert.Equal(NagScreenMode.Unknown, MainForm.GetNagScreenMode(agent.Features.Info));
			}
			finally
			{
				new NagScreenViewModel(agent, NagScreenMode.TrialIsActive).SaveDataToReg();
			}
		}

		/// <summary>
		/// The activation wizard's pages as its window runs them: a malformed e-mail is caught on
		/// its page; the service's refusal (signing in, or registering) ends on Fail, and the agent
		/// keeps no account.
		/// </summary>
		[Fact]
		public void ARefusedActivationEndsOnFailAndStoresNothing()
		{
			var agent = _Store.LocalAgent;
			var informer = new RecordingInformer();
			var data = new ActivateWizardData();
			var wizard = new ActivateWizardModel(data, agent.QueryExecutor);
			wizard.Start();
			wizard.CurrentPage.Load(informer);
			wizard.CurrentPage.Load(informer);
			wizard.MovePageNext(informer);
			var login = (LoginView)wizard.CurrentPage.Content;
			login.textEmail.Text = "someone@";
			login.textPassword.Text = "secret";
			wizard.MovePageNext(informer);
			Assert.Equal("Please enter a valid e-mail address.", informer.Shown);
			Assert.Same(login, wizard.CurrentPage.Content);

			login.textEmail.Text = "someone@example.com";
			wizard.MovePageNext(informer);
			Assert.Equal((int)WizardPage.FailPage, wizard.CurrentPage.Key);
			Assert.False(string.IsNullOrEmpty(data.ErrorMessage));

			wizard.MovePagePrev();
			var choice = (ChoiceView)wizard.CurrentPage.Content;
			choice.radioFirst.Checked = false;
			choice.radioSecond.Checked = true;
			wizard.MovePageNext(informer);
			wizard.CurrentPage.Load(informer);
			wizard.MovePageNext(informer);
			var register = (RegisterAccountView)wizard.CurrentPage.Content;
			register.textFirstName.Text = "Ann";
			register.textLastName.Text = "Lee";
			register.textEmail.Text = "ann@example.com";
			register.textPassword.Text = register.textConfirm.Text = "Kx7#pLm2!qW9";
			wizard.MovePageNext(informer);
			Assert.Equal((int)WizardPage.FailPage, wizard.CurrentPage.Key);

			agent.RefreshStatus();
			Assert.Equal(AgentStatus.NotActivated, agent.Status);
			Assert.Equal(string.Empty, agent.QueryExecutor.GetOption(AgentOption.Login).Value);
		}

		/// <summary>
		/// The service refuses activation with its message and nothing is stored; deactivation
		/// clears the account's state (the login too), and the agent is no longer activated.
		/// </summary>
		[Fact]
		public void DeactivationClearsTheAccountStateThatARefusedActivationLeaves()
		{
			var agent = _Store.LocalAgent;
			SetAccountState(101, "7");
			SetAccountState(106, "1000");
			agent.QueryExecutor.SetOption(AgentOption.Login, "someone@example.com");
			var activator = StartStandIn();

			var refusal = Assert.ThrowsAny<Exception>(() => activator.Activate("other@example.com", "secret"));
			Assert.Contains("activates no agent", refusal.Message);
			Assert.Equal("someone@example.com", agent.QueryExecutor.GetOption(AgentOption.Login).Value);

			activator.Deactivate(DeactivationMethod.DeactivateAgent);
			agent.RefreshStatus();
			Assert.Equal(AgentStatus.NotActivated, agent.Status);
			Assert.Null(agent.Features.Info.CurrentPlan);
			Assert.Equal(string.Empty, agent.QueryExecutor.GetOption(AgentOption.Login).Value);
			Assert.Equal("0", agent.QueryExecutor.GetOption(106).Value ?? "0");
		}

		/// <summary>
		/// The upgrade to the new storage servers is billing, which answers unpaid: the ended
		/// trial's account keeps its plan, which still needs the upgrade.
		/// </summary>
		[Fact]
		public void TheUpgradeIsAnsweredUnpaidAndThePlanStays()
		{
			var agent = _Store.LocalAgent;
			SetAccountState(101, "7");
			SetAccountState(102, "1");
			SetAccountState(103, Date(DateTime.UtcNow.AddDays(-1)));
			var activator = StartStandIn();

			Assert.Contains("has not paid", Assert.ThrowsAny<Exception>(() => activator.UpgradeToAzurePlan(1)).Message);
			agent.RefreshStatus();
			Assert.True(SharedLocalBLL.Utils.ToAzureUpgrading.NeedUpgrade(agent.Features.Info.CurrentPlan.PlanId));
		}

		internal class RecordingInformer : IWizardInformer
		{
			public string Shown;
			public void ShowInformation(string text) { Shown = text; }
			public void ShowWarning(string text) { Shown = text; }
			public void ShowError(string text) { Shown = text; }
			public bool ShowYesNo(string text) { Shown = text; return true; }
			public void ShowException(Exception ex) { Shown = ex.Message; }
			public void ShowErrorOrException(Exception ex) { Shown = ex.Message; }
			public void ShowExclamation(string text) { Shown = text; }
			public void ShowProgress(string text) { }
			public void ShowProgress() { }
			public void HideInformer() { }
			public void UpdateNavigations() { }
			public void Show(GuiTool.MessageBoxContent message) { }
		}
}
}
