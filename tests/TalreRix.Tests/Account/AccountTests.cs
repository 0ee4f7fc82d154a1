using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.Forms;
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
	}
}
