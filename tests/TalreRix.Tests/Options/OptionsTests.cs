using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalreRix.GuiTool.Engine;
using TalreRix.GuiTool.TabbedDialogs.Options;
using TalreRix.GuiTool.TabbedDialogs.Options.Models;
using TalreRix.RepositoryBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.Tests.Gui;
using Xunit;

namespace TalreRix.Tests.Options
{
	/// <summary>
	/// The Options dialog's tabs read and save the agent's options: the agent (built beside the
	/// tests) under mono-service with its own data folder and a free port; each tab model on a
	/// form, loaded on the form's thread as the dialog does.
	/// </summary>
	[Collection("Process environment")]
	public class OptionsTests : IDisposable
	{
		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-options-tests-" + Guid.NewGuid());
		readonly LocalAgentAdapter _Adapter = new LocalAgentAdapter();
		readonly SqlServerItem _Server;

		public OptionsTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(_Folder, "eventlog"));
			new AgentConfigSettings { Port = AgentConnectorTests.FreePort() }.Save(AgentConfigSettings.GetDefaultFileName());
			Assert.Null(_Adapter.StartService().ErrorMessage);
			var agent = new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME)).LocalAgent;
			Register.RegistrationTests.WaitUntilAnswered(agent);
			_Server = new SqlServerItem { Agent = agent, SqlServerInfo = new SqlServerInfo { Name = "options-test" } };
		}

		public void Dispose()
		{
			_Adapter.StopService();
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		/// <summary>
		/// A fresh dialog model with its page on the form, loaded.
		/// </summary>
		TPage Load<TPage>(AgentOptionTab tab, Func<OptionsFormModel, TPage> createPage, Form form, out OptionsFormModel model)
			where TPage : BaseOptionsTabModel
		{
			model = new OptionsFormModel(null, _Server);
			TPage page = createPage(model);
			form.Controls.Add(page.Content);
			model.Pages.Add(tab, page);
			model.LoadSettings();
			return page;
		}

		[Fact]
		public void AnAdvancedOptionSavedThroughTheDialogsModelIsReadBackFromTheAgent()
		{
			OptionsFormModel model;
			using (var form = new Form())
			{
				var page = Load(AgentOptionTab.Advanced, m => new AdvancedOptionsModel(m, m.Data.AdvancedTab, new AdvancedTab()), form, out model);
				Assert.True(page.IsLoaded);
				Assert.Equal(50, model.Data.AdvancedTab.ValidationCpuUsage);

				model.Data.AdvancedTab.ValidationCpuUsage = 35;
				model.Data.AdvancedTab.DisableAD = true;
				Assert.True(model.NeedRestartAgent());
				Assert.Equal(string.Empty, model.SaveSettings());
			}
			using (var form = new Form())
			{
				Assert.True(Load(AgentOptionTab.Advanced, m => new AdvancedOptionsModel(m, m.Data.AdvancedTab, new AdvancedTab()), form, out model).IsLoaded);
				Assert.Equal(35, model.Data.AdvancedTab.ValidationCpuUsage);
				Assert.True(model.Data.AdvancedTab.DisableAD);
			}
		}

		/// <summary>
		/// The Advanced tab's "Send error reports" is the agent's DoNotSendErrorReports turned round:
		/// "don't send" turns the option on, and "send" turns it off again.
		/// </summary>
		[Fact]
		public void SendErrorReportsIsSavedAsTheInverseOfDoNotSendErrorReports()
		{
			OptionsFormModel model;
			foreach (bool send in new[] { false, true })
			{
				using (var form = new Form())
				{
					Load(AgentOptionTab.Advanced, m => new AdvancedOptionsModel(m, m.Data.AdvancedTab, new AdvancedTab()), form, out model);
					Assert.NotEqual(send, model.Data.AdvancedTab.AllowSendErrorReports);
					model.Data.AdvancedTab.AllowSendErrorReports = send;
					Assert.Equal(string.Empty, model.SaveSettings());
				}
				Assert.Equal(send ? "0" : "1", _Server.Agent.QueryExecutor.GetOption(AgentOption.DoNotSendErrorReports).Value);
			}
		}

		/// <summary>
		/// New credentials are checked with the vendor's user-management service before the agent
		/// keeps them; while it can't confirm them they are refused and the agent keeps none.
		/// </summary>
		[Fact]
		public void CredentialsTheSignInServiceDoesNotConfirmAreNotSaved()
		{
			OptionsFormModel model;
			using (var form = new Form())
			{
				Load(AgentOptionTab.Authentication, m => new AuthTabModel(m, m.Data.AuthTab, new AuthTab()), form, out model);
				model.Data.AuthTab.Login = "someone@example.com";
				model.Data.AuthTab.Password = "secret";
				Assert.NotEqual(string.Empty, model.SaveSettings());
			}
			Assert.Equal(string.Empty, _Server.Agent.QueryExecutor.GetOption(AgentOption.Login).Value);
		}

		/// <summary>
		/// For an agent that can't be asked the dialog holds the Cloud Storage tab alone: the regions
		/// come from the public service (the cloud stand-in, at the GUI's DF_PUBLIC_SERVICE_URL) and
		/// this program measures one.
		/// </summary>
		[Fact]
		public void WithoutAnAgentTheCloudStorageTabListsThePublicServicesRegionsAndMeasuresOne()
		{
			int port = AgentConnectorTests.FreePort();
			Directory.CreateDirectory(Path.Combine(_Folder, "cloud"));
			File.WriteAllLines(Path.Combine(_Folder, "cloud", "storages.txt"), new[] { "1\tWest Europe", "2\tEast US" });
			var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
			config.AppSettings.Settings.Add("DF_PUBLIC_SERVICE_URL", string.Format("http://127.0.0.1:{0}/PublicService.asmx", port));
			config.Save();
			using (var standIn = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudStandIn.exe"), port, Path.Combine(_Folder, "cloud"))) { UseShellExecute = false, RedirectStandardOutput = true }))
			using (var form = new Form())
				try
				{
					standIn.StandardOutput.ReadLine();
					var server = new SqlServerItem { Agent = new AgentWrapper("127.0.0.1", AgentConnectorTests.FreePort()), SqlServerInfo = _Server.SqlServerInfo };
					var model = new OptionsFormModel(new AppEnvironment(null, null) { OnlySpeedTestAvailable = true }, server);
					model.LoadPages();
					var page = model.Pages[Assert.Single(model.Pages).Key];
					Assert.IsType<CloudStorageTabModel>(page);
					form.Controls.Add(page.Content);
					model.LoadSettings();

					Assert.True(page.IsLoaded);
					Assert.Equal(new[] { "West Europe", "East US" }, model.Data.CloudStorageTab.StorageList.Select(x => x.Name));
					var region = model.Data.CloudStorageTab.StorageList[1];
					Assert.Equal(string.Empty, model.Data.CloudStorageTab.SpeedTestWrapper.RunSpeedTest(region));
					Assert.True(region.WasTested && region.UploadSpeed > 0 && region.DownloadSpeed > 0);
				}
				finally
				{
					standIn.Kill();
					config.AppSettings.Settings.Remove("DF_PUBLIC_SERVICE_URL");
					config.Save();
				}
		}
	}
}
