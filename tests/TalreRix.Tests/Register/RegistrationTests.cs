using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.GuiTool.Wizards.DeleteSqlServer;
using RegisterPage = TalreRix.GuiTool.Wizards.RegisterSqlServer.WizardPage;
using TalreRix.GuiTool.Wizards.RegisterSqlServer;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.Tests.Gui;
using Xunit;

namespace TalreRix.Tests.Register
{
	/// <summary>
	/// Registering a SQL Server: the SQL Server stand-in (built beside the tests) on a free port
	/// with its own data folder, and the agent under mono-service with its own data folder. The
	/// registration goes on under the machine's name, which Mono may resolve to an address other
	/// than 127.0.0.1, so the stand-in listens on every address.
	/// </summary>
	public class RegistrationTests : IDisposable
	{
		internal const string Password = "Reg-Pass1";

		internal readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-register-tests-" + Guid.NewGuid());
		readonly int _SqlPort = AgentConnectorTests.FreePort();
		internal readonly LocalAgentAdapter _Agent = new LocalAgentAdapter();
		readonly Process _StandIn;

		public RegistrationTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(_Folder, "eventlog"));
			new AgentConfigSettings { Port = AgentConnectorTests.FreePort() }.Save(AgentConfigSettings.GetDefaultFileName());
			_StandIn = Process.Start(new ProcessStartInfo("mono", string.Format(
				"\"{0}\" --host 0.0.0.0 --port {1} --data \"{2}\" --password {3}",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServerStandIn.exe"), _SqlPort, Path.Combine(_Folder, "sql"), Password))
			{ UseShellExecute = false, RedirectStandardOutput = true });
			_StandIn.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			_Agent.StopService();
			_StandIn.Kill();
			_StandIn.WaitForExit();
			_StandIn.Dispose();
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		internal SqlServerInfo StandInLogin(string password)
		{
			return new SqlServerInfo { Name = "127.0.0.1," + _SqlPort, Login = "sa", Password = password };
		}

		/// <summary>
		/// The agent's process is up before its channel listens.
		/// </summary>
		internal static void WaitUntilAnswered(AgentWrapper agent)
		{
			for (int i = 0; i < 60 && !agent.RefreshStatus().CanConnect; i++)
				Thread.Sleep(500);
		}

		[Fact]
		public void TheStandInIsRegisteredWithTheAgentAndDeletedFromIt()
		{
			Assert.Null(_Agent.StartService().ErrorMessage);
			var store = new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME));

			WaitUntilAnswered(store.LocalAgent);

			using (var registrator = new SqlServerRegistrator2(store))
			{
				registrator.ConnectAndValidateAndRegister(StandInLogin(Password), false, false);
				Assert.True(registrator.Successful, registrator.ResultException + " " + registrator.ConnectionResult.ErrorMessage);
				Assert.True(registrator.WasRegistered, registrator.ConnectionResult.MsgType + " " + registrator.ConnectionResult.ErrorMessage);
				// "host,port" is kept under the server's own name.
				Assert.Equal(Environment.MachineName + "," + _SqlPort, registrator.SqlServerInfo.Name);
				Assert.True(registrator.SpSetInfo.IsLocalServer);
				Assert.Same(store.LocalAgent, registrator.AgentWrapper);
				Assert.Same(store.FindSqlServer(registrator.SqlServerInfo.Name).Agent, store.LocalAgent);

				var executor = registrator.AgentWrapper.QueryExecutor;
				int id = registrator.SqlServerInfo.Id;
				Assert.Null(executor.GetDatabasesForSqlServer(id).Error);

				// The same server a second time is refused by the agent.
				var again = new SqlServerRegistrator2(store);
				again.ConnectAndValidateAndRegister(StandInLogin(Password), false, false);
				Assert.False(again.WasRegistered);
				Assert.Contains("already registered", again.ResultException.Message);

				// The Delete wizard's work: the agent forgets the server, and so does the console.
				var deletion = new DeleteSqlServerWizardData(store.FindSqlServer(registrator.SqlServerInfo.Name), store);
				deletion.Delete();
				Assert.Equal(string.Empty, deletion.ErrorMessage);
				Assert.Null(store.FindSqlServer(registrator.SqlServerInfo.Name));
				Assert.Contains("No SQL Server with id", executor.GetDatabasesForSqlServer(id).Error);
			}
		}

		[Fact]
		public void AWrongPasswordStopsTheRegistrationBeforeTheAgentAndTheWizardFails()
		{
			using (var data = new RegisterSqlServerWizardData(new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME))))
			{
				data.Registrator.ConnectAndValidateAndRegister(StandInLogin("wrong"), true, false);

				Assert.Equal(18456, ((SqlException)data.Registrator.ResultException).Number);
				Assert.Null(data.Registrator.AgentWrapper);
				Assert.Equal(RegisterPage.Fail, data.GetNextPage());
				Assert.StartsWith("Login failed for user 'sa'.", data.GetErrorText());
			}
		}

		/// <summary>
		/// Until the set is installed its version call fails with 2812; the set removed, it does
		/// again.
		/// </summary>
		[Fact]
		public void TheStoredProcedureSetIsMissingUntilInstalled()
		{
			var info = StandInLogin(Password);
			using (var connection = new SqlConnection(info.GetConnectionString()))
			{
				connection.Open();
				Assert.False(SpSetInfoRetriever.GetProperties(info, connection).SpSetInstalled);

				new SpSetInstaller(connection).InstallStoredProcedures();
				var properties = SpSetInfoRetriever.GetProperties(info, connection);
				Assert.True(properties.SpSetInstalled);
				Assert.Equal(SpSetVersionController.Version, properties.StoredProceduresVersion.Version);
				Assert.Equal(SpSetUpdateVariant.NoAction, properties.HowToUpdateSpSet);
				Assert.True(properties.HasSaPermission);

				new SpSetInstaller(connection).UnistallStoredProcedures();
				Assert.False(SpSetInfoRetriever.GetProperties(info, connection).SpSetInstalled);
			}
		}
	}
}
