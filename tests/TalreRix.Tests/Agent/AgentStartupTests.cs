using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using Mono.Data.Sqlite;
using TalreRix.Agent;
using TalreRix.AgentBLL;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using AppInfo = TalreRix.RepositoryBLL.AppInfo;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.SecureChannel;
using Xunit;

namespace TalreRix.Tests.Agent
{
	/// <summary>
	/// Runs the agent's startup in-process, each test with its own data folder and a free port,
	/// and stops it afterwards. The data folder and event log are set through the process's
	/// environment, so the tests that set it run one at a time.
	/// </summary>
	[Collection("Process environment")]
	public class AgentStartupTests : IDisposable
	{
		static readonly string EventLogFolder = Path.Combine(Path.GetTempPath(), "talrerix-tests-eventlog-" + Guid.NewGuid());

		static AgentStartupTests()
		{
			var props = new Hashtable { { "name", "agent-tests-client" } };
			ChannelServices.RegisterChannel(new HttpClientChannel(props, new BinaryClientFormatterSinkProvider { Next = new ResponseBufferingSinkProvider() }), false);
		}

		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-tests-" + Guid.NewGuid());
		readonly int _Port;
		readonly AgentService _Service = new AgentService();

		public AgentStartupTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLogFolder);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			new AgentConfigSettings { Port = _Port }.Save(AgentConfigSettings.GetDefaultFileName());
		}

		public void Dispose()
		{
			Call("OnStop");
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			try
			{
				Directory.Delete(_Folder, true);
			}
			catch (IOException)
			{
				// A failed error report is logged from a thread of its own, maybe just now.
			}
		}

		void Call(string method, params object[] args)
		{
			typeof(AgentService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_Service, args);
		}

		/// <summary>The startup the service's thread runs, here on the test's thread.</summary>
		void Start()
		{
			Call("_ThreadFunc");
		}

		string AgentLog
		{
			get { return File.ReadAllText(Path.Combine(_Folder, "Logs", "Agent.log")); }
		}

		IServiceManager_10 Connect()
		{
			return (IServiceManager_10)Activator.GetObject(typeof(IServiceManager_10),
				string.Format("http://127.0.0.1:{0}/{1}", _Port, RemotingServerHelper.ObjectUri));
		}

		static void Execute(string file, string sql)
		{
			using (var connection = SqliteStorage.OpenConnection(file))
			using (var command = new SqliteCommand(sql, connection))
				command.ExecuteNonQuery();
		}

		static object Query(string file, string sql)
		{
			using (var connection = SqliteStorage.OpenConnection(file))
			using (var command = new SqliteCommand(sql, connection))
				return command.ExecuteScalar();
		}

		[Fact]
		public void StartupReachesNormalAndAClientSetsAndReadsBackAnOption()
		{
			Start();

			Assert.Equal(ServiceAccessMode.Normal, ServiceManager.AccessMode);
			var agentId = SettingsStorage.Inst.Configuration.AgentID.GetValue();
			Assert.NotEqual(Guid.Empty, agentId);
			Assert.Contains("has started successfully.\r\nAgent Id " + agentId, AgentLog);

			var agent = Connect();
			var handshake = agent.Handshake();
			Assert.Null(handshake.Error);
			Assert.Equal(ServiceAccessMode.Normal, handshake.Value.AccessMode);
			Assert.Null(agent.SetOption(1001, "backup at 02:00").Error);
			Assert.Equal("backup at 02:00", agent.GetOption(1001).Value);
			Assert.Null(agent.GetOption(1002).Value);
			Assert.Null(agent.SetConfigSettings(new AgentConfigSettings { Port = 20001, OnlyLocalConnection = false }).Error);
			var saved = AgentConfigSettings.Load(AgentConfigSettings.GetDefaultFileName());
			Assert.Equal(20001, saved.Port);
			Assert.False(saved.OnlyLocalConnection);
		}

		[Fact]
		public void APortTakenByAnotherProgramLeavesTheAgentInSafeModeWithThePortAdvice()
		{
			var other = new TcpListener(IPAddress.Loopback, _Port);
			other.Start();
			try
			{
				Start();
			}
			finally
			{
				other.Stop();
			}

			Assert.Equal(ServiceAccessMode.SafeNoConnections, ServiceManager.AccessMode);
			Assert.Equal("An error occurred while opening Remoting Channel.", ServiceManager.SafeModeErrorMessage);
			var advice = string.Format("Port {0} is already being used by another application.", _Port);
			Assert.Contains(advice, AgentLog);
			Assert.Contains("running in safe mode", AgentLog);
			var entries = Directory.GetFiles(EventLogFolder, "*.log", SearchOption.AllDirectories);
			Assert.Contains(entries, f => File.ReadAllText(f).Contains(advice));
		}

		[Fact]
		public void AMainStorageAtAnOlderVersionIsUpgradedToTheCurrentOneAndItsIncompleteRevisionsFail()
		{
			var file = SettingsStorage.GetDefaultFileName();
			Execute(file, "CREATE TABLE Configuration (Id INTEGER PRIMARY KEY, Value TEXT);" +
				"CREATE TABLE Revisions (Id INTEGER PRIMARY KEY AUTOINCREMENT, Status TEXT NOT NULL);" +
				"INSERT INTO Revisions (Status) VALUES ('Incomplete'); PRAGMA user_version = 60;");

			Start();

			Assert.Equal(ServiceAccessMode.Normal, ServiceManager.AccessMode);
			Assert.Equal((long)SettingsStorage.CurrentVersion, Query(file, "PRAGMA user_version"));
			Assert.Contains("successfully updated from version 60 to version " + SettingsStorage.CurrentVersion, AgentLog);
			Assert.Equal("BackupFailed", Query(file, "SELECT Status FROM Revisions"));
		}

		[Fact]
		public void AFailedUpgradeStepLeavesTheAgentInSafeModeAtThePreviousVersion()
		{
			var file = SettingsStorage.GetDefaultFileName();
			Execute(file, "CREATE TABLE Configuration (Id INTEGER PRIMARY KEY, Value TEXT);");

			Start();

			Assert.Equal(ServiceAccessMode.SafeNoConnections, ServiceManager.AccessMode);
			Assert.Equal("An error occurred while upgrading the configuration database AgentSettings.sqlite", ServiceManager.SafeModeErrorMessage);
			Assert.Contains("An error occurred when updating local settings storage from version 0 to version " + SettingsStorage.CurrentVersion + ".", AgentLog);
			Assert.Equal(0L, Query(file, "PRAGMA user_version"));
		}

		[Fact]
		public void AMainStorageThatCanNotBeReadLeavesTheAgentInSafeMode()
		{
			File.WriteAllText(SettingsStorage.GetDefaultFileName(), "this is not a database, but it is long enough to be read as one");

			Start();

			const string message = "An error occurred while reading the configuration database.";
			Assert.Equal(ServiceAccessMode.SafeNoConnections, ServiceManager.AccessMode);
			Assert.Equal(message, ServiceManager.SafeModeErrorMessage);
			Assert.Contains("An error occurred while reading the configuration database (" + SettingsStorage.GetDefaultFileName() + ")", AgentLog);
			var agent = Connect();
			Assert.Equal(ServiceAccessMode.SafeNoConnections, agent.Handshake().Value.AccessMode);
			Assert.Equal(message, agent.GetOption(1).Error);
		}

		[Fact]
		public void AFilesUploadStorageThatCanNotBeReadIsRecreatedAndStartupGoesOn()
		{
			File.WriteAllText(SettingsStorageFU.GetDefaultFileName(), "this is not a database, but it is long enough to be read as one");

			Start();

			Assert.Equal(ServiceAccessMode.Normal, ServiceManager.AccessMode);
			Assert.Contains("Files upload settings file will be recreated.", AgentLog);
			Assert.Equal(4L, Query(SettingsStorageFU.GetDefaultFileName(), "PRAGMA user_version"));
		}
	}
}
