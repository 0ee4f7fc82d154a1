using System;
using System.IO;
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
	}
}
