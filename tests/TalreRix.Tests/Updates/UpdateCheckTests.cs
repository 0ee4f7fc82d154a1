/*
 * Runs UpdateChecker's silent check against a CloudStandIn.exe process, started through mono on a
 * free port, which serves the versions found in the test's updates folder. StartStandIn writes one
 * empty zip per published version, starts the process and waits for its first output line. Dispose
 * kills the process and deletes the folder. CheckNow builds a daily silent checker with an empty
 * Guid and only the console's version, then runs DoIt, so the results can name at most the
 * console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using TalreRix.GuiTool.CheckUpdates;
using TalreRix.Tests.Gui;
using Xunit;

namespace TalreRix.Tests.Updates
{
	/// <summary>
	/// The GUI's update check as its silent check runs it (no agent: the console's own version),
	/// against the cloud stand-in (built beside the tests) on a free port, publishing what the
	/// test puts into its updates folder.
	/// </summary>
	public class UpdateCheckTests : IDisposable
	{
		internal readonly string _Folder = Path.Combine(Path.GetTempPath(), "talrerix-update-tests-" + Guid.NewGuid());
		readonly int _Port = AgentConnectorTests.FreePort();
		Process _StandIn;

		internal string ServiceUrl
		{
			get { return string.Format("http://127.0.0.1:{0}/AuthenticationService.asmx", _Port); }
		}

		internal void StartStandIn(params string[] publishedVersions)
		{
			Directory.CreateDirectory(Path.Combine(_Folder, "updates"));
			foreach (var version in publishedVersions)
				File.WriteAllText(Path.Combine(_Folder, "updates", version + ".zip"), string.Empty);
			_StandIn = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"",
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudStandIn.exe"), _Port, _Folder))
			{ UseShellExecute = false, RedirectStandardOutput = true });
			// Reading one line waits until the process has written its first output, and only then
			// does a test call CheckNow.
			_StandIn.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			// Null when a test never started the process, as in the unreachable case.
			if (_StandIn != null)
			{
				_StandIn.Kill();
				_StandIn.Dispose();
			}
			if (Directory.Exists(_Folder))
				Directory.Delete(_Folder, true);
		}

		UpdateChecker CheckNow()
		{
			var checker = new UpdateChecker(ECheckUpdateFrequency.Daily, EUpdateCheckType.SilentCheck, ServiceUrl, Guid.Empty);
			checker.ResultInterpreter.SetVersions(new List<Component2Version> { Component2Version.CreateForConsole() });
			checker.DoIt(true);
			return checker;
		}

		[Fact]
		public void ANewerPublishedVersionIsOfferedForTheConsole()
		{
			StartStandIn("1.0.0.0", "99.2.0.0");

			var checker = CheckNow();

			Assert.True(checker.NeedUpdate);
			Assert.Equal("99.2.0.0", checker.VersionInfo.NewAgentVersion);
			Assert.Equal(string.Format("http://127.0.0.1:{0}/updates/99.2.0.0.zip", _Port), checker.VersionInfo.NewAgentVersionURL);
			var item = Assert.Single(checker.ResultInterpreter.GetResults());
			Assert.Equal("Management Console", item.Title);
			Assert.Contains("99.2.0.0", checker.Summary);
		}

		[Fact]
		public void NoNewerVersionNeedsNoUpdate()
		{
			// Only the current version is published, so nothing is newer and the results are
			// empty.
			StartStandIn(SharedLocalBLL.AppInfo.Version);

			var checker = CheckNow();

			Assert.False(checker.NeedUpdate);
			Assert.Empty(checker.ResultInterpreter.GetResults());
		}

		[Fact]
		public void AnUnreachableServiceFailsTheCheck()
		{
			// No process was started, so nothing listens on the port and the check throws a
			// WebException.
			var exc = Assert.Throws<WebException>(() => CheckNow());

			Assert.Contains("cannot be reached", exc.Message);
		}
	}
}
