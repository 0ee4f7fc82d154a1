using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalreRix.GuiTool;
using TalreRix.GuiTool.Engine;
using TalreRix.RepositoryBLL;
using RegistryWorker = TalreRix.SharedLocalBLL.RegistryWorker;
using Xunit;

namespace TalreRix.Tests.Gui
{
	/// <summary>
	/// The main window keeps its size and the server panel's width from one run to the next
	/// (MainFormSettings, on load and on closing). Needs a display (xvfb-run).
	/// </summary>
	[Collection("WinForms")]
	public class MainFormLayoutTests : IDisposable
	{
		static readonly string[] WindowValues = { "mainform_maximized", "mainform_width", "mainform_height" };

		readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-gui-layout-" + Guid.NewGuid());
		readonly object[] _UsersWindow = new object[WindowValues.Length];

		/// <summary>
		/// The window's values live in the user's registry; the user's own are put back afterwards.
		/// </summary>
		public MainFormLayoutTests()
		{
			Directory.CreateDirectory(_Folder);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, _Folder);
			using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
				for (int i = 0; i < WindowValues.Length; i++)
					_UsersWindow[i] = key.GetValue(WindowValues[i]);
		}

		public void Dispose()
		{
			using (var key = RegistryWorker.Instance.GetRegistryKeyForUser())
				for (int i = 0; i < WindowValues.Length; i++)
					if (_UsersWindow[i] == null) key.DeleteValue(WindowValues[i], false);
					else key.SetValue(WindowValues[i], _UsersWindow[i]);
			Environment.SetEnvironmentVariable(AppInfo.DataFolderVariable, null);
			Directory.Delete(_Folder, true);
		}

		static Control ServerPanel(MainForm form)
		{
			return form.MA.Controls["panelInstances"];
		}

		[Fact]
		public void ClosingAndReopeningKeepsTheWindowSizeAndTheServerPanelWidth()
		{
			var store = new AgentListStore(Path.Combine(_Folder, AgentListStore.FILE_NAME));
			using (var form = new MainForm(store))
			{
				form.Show();
				form.WindowState = FormWindowState.Normal;
				form.Size = new Size(900, 650);
				ServerPanel(form).Width = 333;
				form.Close();
			}
			Assert.True(File.Exists(Path.Combine(AppInfo.GuiToolWorkFolder, "PanelsLayout.xml")));

			using (var form = new MainForm(store))
			{
				form.Show();
				Assert.Equal(FormWindowState.Normal, form.WindowState);
				Assert.Equal(new Size(900, 650), form.Size);
				Assert.Equal(333, ServerPanel(form).Width);
				form.Close();
			}
		}
	}
}
