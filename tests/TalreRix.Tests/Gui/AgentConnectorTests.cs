using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TalreRix.GuiTool.Engine;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using Xunit;

namespace TalreRix.Tests.Gui
{
	/// <summary>
	/// The GUI's connection to the local agent: the agent (built beside the tests) runs under
	/// mono-service, started and stopped through LocalAgentAdapter, with its own data folder and
	/// a free port.
	/// </summary>
	[Collection("Process environment")]
	public class AgentConnectorTests : IDisposable
	{
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-gui-tests-" + Guid.NewGuid());
		readonly int _Port = FreePort();
		readonly LocalAgentAdapter _Adapter = new LocalAgentAdapter();

		public AgentConnectorTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(_Folder, "eventlog"));
			new AgentConfigSettings { Port = _Port }.Save(AgentConfigSettings.GetDefaultFileName());
		}

		public void Dispose()
		{
			_Adapter.StopService();
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		internal static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>
		/// The service process is up before its channel listens, so the first attempts may find
		/// nobody there; and the channel answers SafeMode until the agent's startup is through.
		/// </summary>
		static AgentConnectionResult RefreshUntilAnswered(AgentWrapper agent)
		{
			AgentConnectionResult result = null;
			for (int i = 0; i < 60; i++)
			{
				result = agent.RefreshStatus();
				if ((result.MsgType & (AgentConnectionMsgType.AgentNotAccessible | AgentConnectionMsgType.SafeMode)) == 0)
					break;
				Thread.Sleep(500);
			}
			return result;
		}

		[Fact]
		public void TheStartedAgentAnswersItsHandshakeAsNotActivatedAndTheStoppedOneIsShownStopped()
		{
			var agent = new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME)).LocalAgent;
			Assert.Equal(_Port, agent.Port);
			Assert.Equal(ServiceState.NotRunning, _Adapter.GetAgentStatus().State);

			Assert.Null(_Adapter.StartService().ErrorMessage);
			var result = RefreshUntilAnswered(agent);

			Assert.True(result.CanConnect, result.MsgType + " " + agent.ErrorText);
			// Never activated, the agent answers but is not active.
			Assert.Equal(AgentStatus.NotActivated, agent.Status);
			Assert.Equal(AppInfo.Version, agent.Versions.Version);
			Assert.True(agent.CanExecuteQueries());

			Assert.Null(_Adapter.StopService().ErrorMessage);
			result = agent.RefreshStatus();

			Assert.Equal(AgentConnectionMsgType.AgentIsStopped, result.MsgType);
			Assert.False(result.CanConnect);
			Assert.Equal("(agent is stopped)", new SqlServerItem { Agent = agent }.StatusString);
		}

		[Fact]
		public void AnAgentThatDoesNotListenThrowsTheWebExceptionTheRegistrationMapsToNotAccessible()
		{
			var agent = new AgentWrapper("127.0.0.1", FreePort());

			Assert.Throws<WebException>(() =>
				AgentConnector.ConnectTo(new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME)).ChannelOptionSet,
					agent, null, ServiceState.Running, null));
			Assert.True(agent.IsNotConnected);
		}
	}
}
