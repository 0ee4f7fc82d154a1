/*
 * Runs the agent as a Windows service whose startup work happens on a background thread, so
 * OnStart returns quickly. That thread sets up logging, loads the port and connection mode, opens
 * the remoting channel, upgrades the local settings stores, compacts databases and builds the
 * service core. Each setup stage runs only while systemLogText is still empty, so the first
 * failure skips the stages after it. A failure also sets a safe access mode on ServiceManager and
 * is reported to the error manager and the event log. OnStop, which a system shutdown also
 * triggers, stops the core threads, unregisters the channel and removes the server key file.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Microsoft.Win32;
using TalreRix.AgentBLL;
using TalreRix.AgentBLL.Connectivity;
using TalreRix.AgentBLL.DAL;
using TalreRix.AgentBLL.DalServiceObjects;
using TalreRix.AgentBLL.DalServiceObjects.FileUpload;
using TalreRix.AgentBLL.DalServiceObjects.ScheduledRestore;
using TalreRix.AgentBLL.EventLogs;
using TalreRix.SharedLocalBLL;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.SecureChannel;
using TalreRix.SharedLocalBLL.Utils;
using TalreRix.RepositoryBLL;
using TalreRix.RepositoryBLL.Interfaces;
using TalreRix.RepositoryBLL.Utils;
using ThreadWorker = TalreRix.SharedLocalBLL.Utils.ThreadWorker;
using SettingsStorageU = TalreRix.AgentBLL.DAL.SettingsStorage;
using AppInfo = TalreRix.RepositoryBLL.AppInfo;


namespace TalreRix.Agent
{
	public class AgentService : ServiceBase
	{
		/// <summary>
		/// The remoting channel is opened under this name and later looked up by it to unregister
		/// it, so OpenChannel and TryUnregisterServerChannel depend on the same value.
		/// </summary>
		readonly string ServerChannelName = "SQLCloudAgentChannel";
		private ServiceCore _ServiceCore;
        private IErrorManager _ErrorManager;
        /// <summary>
        /// Set by the session-ended handler when the machine shuts down, and passed on to
        /// StopService by OnStop.
        /// </summary>
        private bool _SystemShutdown = false;

        /// <summary>
        /// Parameterless callback type that TryDo runs, logging any exception instead of letting it
        /// escape.
        /// </summary>
        private delegate void VoidDel();

		private IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ServiceName = "SQL Cloud Backup Agent";
		}

		#endregion

		public AgentService()
		{
			this.InitializeComponent();
			SystemEvents.SessionEnded += SystemEvents_SessionEnded;
		}

		void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
		{
			// Only a system shutdown stops the service; logoffs and other end reasons are ignored.
			// The flag is set before Stop so that OnStop sees it.
			if (e.Reason == SessionEndReasons.SystemShutdown)
			{
				// System is shutting down
				_SystemShutdown = true;
				var sc = new System.ServiceProcess.ServiceController(ServiceName);
				// Stop is requested only while the service reports Running, so a service that is
				// already stopping or stopped is left alone.
				if (sc.Status == ServiceControllerStatus.Running)
					sc.Stop();
			}
		}

// ReSharper disable RedundantOverridenMember
		public override System.Diagnostics.EventLog EventLog
// ReSharper restore RedundantOverridenMember
		{
            // Points the base class's event log at the one held by the AgentEventLog singleton, so
            // ServiceBase and the agent write to the same log.
            get { return ((TalreRix.AgentBLL.EventLogs.BaseEventLog)TalreRix.AgentBLL.EventLogs.AgentEventLog.Inst)._BaseEventLog; }
		}

		protected override void OnStart(String[] args)
		{
			// The Windows service must respond to a start request from the Service Control Manager by quickly doing any initialization work and start a worker thread. These tasks are especially important because the SCM halts all services after 30 seconds if the OnStart() method does not return.
			var thread = ThreadWorker.CreateBackgroundThread(_ThreadFunc);
			// A background thread does not keep the process alive once the service has stopped.
			thread.IsBackground = true;
			thread.Start();
		}

		private void _ThreadFunc()
		{
			try
			{
				// The log file goes into a Logs folder under the local app data path. Whether it
				// is enabled comes from the lightweight settings, before any settings storage is
				// opened.
				var logWriter = new WinServiceLogWriter(
                    Path.Combine(AppInfo.AppDataLocal, "Logs"), "Agent.log")
				{
					Enabled = LightweightSettings.Inst.LoggingEnabled
				};
				_ErrorManager = new ErrorManager(logWriter);

				var acfg = new AgentConfig();
				acfg.TryLoad(_ErrorManager); // port, connection mode

				bool needSendErrorReports = true;

				// Startup begins in SafeMode. The mode becomes Normal only when every stage
				// succeeds, or SafeNoConnections when a stage fails.
				ServiceManager.AccessMode = ServiceAccessMode.SafeMode;
				// systemLogText doubles as the failure flag: each later stage checks that it is
				// empty, and eventId records which stage failed.
				string systemLogText = string.Empty;
				EventId eventId = EventId.Unknown;

				try
				{
					OpenChannel(acfg.Port, acfg.OnlyLocalConnection);
				}
				catch (Exception ex)
				{
					if (ex is SocketException)
					{
						var nex = (SocketException)ex;
						// AccessDenied and AddressAlreadyInUse are both reported as the port being
						// held by another application, with advice to choose a different port
						// above 1024.
						if (nex.ErrorCode == (int)SocketError.AccessDenied || nex.ErrorCode == (int)SocketError.AddressAlreadyInUse)
						{
							systemLogText = string.Format("Port {0} is already being used by another application.\r\n\r\nRecommendations\r\n1.Try switching to port other than {0} and higher than 1024.\r\n2.Stop the application that is using port {0}.", acfg.Port);
						}
						else
						{
							// Context is attached to the exception's Data. The empty catch keeps a
							// failing Add (for example a duplicate key) or a failing host-name
							// lookup from replacing the original socket error.
							try
							{
								ex.Data.Add("OnlyLocalConnection", acfg.OnlyLocalConnection);
								ex.Data.Add("Port", acfg.Port);
                                ex.Data.Add("MachineName", Environment.MachineName);
								ex.Data.Add("HostName", Dns.GetHostName());
							}
							catch
							{
							}

							systemLogText = ErrorManager.PrepareErrorText(ex, string.Format("(Error code: {0})\r\nSee more details:\r\nhttps://msdn.microsoft.com/en-us/library/ms740668(v=VS.85).aspx#winsock.wsaeacces_2", nex.ErrorCode));
						}
					}
					else
					{
						systemLogText = ErrorManager.PrepareErrorText(ex, string.Empty);
					}

					// Without a channel the service switches to SafeNoConnections and records the
					// channel event id. Once systemLogText holds text, the storage, compaction and
					// core stages below are skipped.
					ServiceManager.AccessMode = ServiceAccessMode.SafeNoConnections;
                    ServiceManager.SafeModeErrorMessage = "An error occurred while opening Remoting Channel.";
					eventId = EventId.CryticalError_4_OpenRemotingChannel;
				}

				if (string.IsNullOrEmpty(systemLogText))
				{
					// Item1 is the error text and Item2 its event id; on success they are an empty
					// string and Unknown.
					var t = UpgradeAllStorages();
					if (!string.IsNullOrEmpty(t.Item1))
					{
						systemLogText = t.Item1;
						eventId = t.Item2;
					}
				}

				if (string.IsNullOrEmpty(systemLogText))
				{
					try
					{
						// Compaction is best effort: a failure is logged but leaves systemLogText
						// empty, so startup continues.
						var cleaner = new HistoryCleaner(_ErrorManager);
						cleaner.CompactDatabases();
					}
					catch (Exception ex)
					{
						_ErrorManager.AddError(ex);
					}
				}

				// userLogText is the text sent to the event log. It starts equal to systemLogText
				// and is replaced by a shorter message when the failure is a KnownException.
				string userLogText = systemLogText;

				if (string.IsNullOrEmpty(systemLogText))
				{
					// This function may take some timehence workers throw errors before remoting channel is open.
					try
					{
						_ServiceCore = new ServiceCore(_ErrorManager, acfg);
					}
					catch (Exception ex)
					{
						systemLogText = ErrorManager.PrepareErrorText(ex, string.Empty);
						if (ex is KnownException)
						{
							// A KnownException supplies its own wording for the event log and the
							// safe-mode message. Any other exception falls back to a generic
							// configuration database message.
							userLogText = ((KnownException)ex).GetMessageForSystemLog();
							ServiceManager.SafeModeErrorMessage = ex.Message;
						}
						else
						{
							userLogText = systemLogText;
                            ServiceManager.SafeModeErrorMessage = "An error occurred while reading the configuration database.";
						}

						ServiceManager.AccessMode = ServiceAccessMode.SafeNoConnections;
						eventId = EventId.CryticalError_5_CreateCore;
					}
				}

				if (string.IsNullOrEmpty(systemLogText))
				{
					// Normal mode is set only when every earlier stage has succeeded, and the
					// agent id read here goes into the startup log line.
					ServiceManager.AccessMode = ServiceAccessMode.Normal;
					var agentID = _ServiceCore.Settings.Configuration.AgentID.GetValue();

                    _ErrorManager.Log("SQL Cloud Backup Agent service has started successfully.\r\nAgent Id {0}", agentID);

					try
					{
						// Set Backup Failed for INCOMPLETE revisions, which are incomplete due to errors in the Backup Worker
						_ServiceCore.Settings.RevRegistrator.MarkIncompleteRevisionAsBackupFailed();

						// A failure in this block is logged under Error_3 but leaves the mode
						// Normal and the core in place, so the core's threads still start below.
						// In that case needSendErrorReports stays true.
						needSendErrorReports = !_ServiceCore.Settings.Configuration.DoNotSendErrorReports.GetValue();
					}
					catch (Exception ex)
					{
						systemLogText = ErrorManager.PrepareErrorText(ex, string.Empty);
						userLogText = ex is KnownException ? ((KnownException)ex).GetMessageForSystemLog() : systemLogText;
						eventId = EventId.Error_3_CreateCoreOtherError;
					}
				}

				// The sending listener is attached before the startup failure is recorded below,
				// so that failure text also reaches the listener.
				if (needSendErrorReports)
				{
					var url = ConfigItems.DF_AER_SERVICE_URL;

					Guid id;
					try
					{
						// The id is read from the settings storage singleton because the core may
						// not exist at this point. Any failure to read it falls back to
						// Guid.Empty.
						id = SettingsStorageU.Inst.Configuration.AgentID.GetValue();
					}
					catch
					{
						id = Guid.Empty;
					}

					var listener = new SendingListener(logWriter, url, ErrorSenderType.Agent, id, AppInfo.Version);
					_ErrorManager.AddListener(listener);
				}

				if (!string.IsNullOrEmpty(systemLogText))
				{
					_ErrorManager.AddError(ErrorSeverityType.Error, systemLogText);
                    AgentEventLog.Inst.WriteEntry(userLogText, System.Diagnostics.EventLogEntryType.Error, eventId);
				}

				// On the normal path all core threads start and the startup thread ends here.
				if (ServiceManager.AccessMode == ServiceAccessMode.Normal && _ServiceCore != null)
				{
					_ServiceCore.StartAllThreads();
					return;
				}

				// Only the Unknown and upgrade-db event ids, as a storage upgrade failure can
				// leave, get a reduced core running just the pulse thread. After a channel or
				// core-creation failure the thread simply ends.
				if (ServiceManager.AccessMode == ServiceAccessMode.SafeNoConnections)
				{
					_ErrorManager.Log("The SQL Cloud Backup Agent service is running in safe mode and not fully operational.");
					switch (eventId)
					{
						case EventId.Unknown:
						case EventId.CryticalError_103_UpgradeDb:
							try
							{
								if (_ServiceCore == null)
								{
									// The core is built here only if the earlier stage never
									// created it.
									_ServiceCore = new ServiceCore(_ErrorManager, acfg);
								}
								_ServiceCore.StartOnlyUmsPulseThread(_ErrorManager);
								return;
							}
							catch (Exception ex)
							{
								systemLogText = ErrorManager.PrepareErrorText(ex, string.Empty);
								_ErrorManager.AddError(ErrorSeverityType.Error, systemLogText);
								return;
							}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception escaping the staged startup is recorded first, then the service
				// asks to be stopped.
				RegisterException(ex);
				Stop();
			}
		}

		/// <summary>Returns error message if any.</summary>
		private Tuple<string, EventId> UpgradeAllStorages()
		{
			var settingsFile = SettingsStorageU.GetDefaultFileName();
			var r1 = TryUpgradeLocalStorage(settingsFile, 67,
				new MainUpgradeStorage());
			var error = r1.Item1;
			var errorId = r1.Item2;

			// If Service Core storage upgrade failed then do not proceed with other storages
			if (!string.IsNullOrEmpty(error))
			{
                ServiceManager.AccessMode = ServiceAccessMode.SafeNoConnections;
				// Only an upgrade-db failure names the settings file in the safe-mode message; any
				// other error code gets the generic reading message.
				string sfmError = errorId == EventId.CryticalError_103_UpgradeDb
					? string.Format("An error occurred while upgrading the configuration database {0}",
                        Path.GetFileName(settingsFile))
                    : "An error occurred while reading the configuration database.";
                ServiceManager.SafeModeErrorMessage = sfmError;
				return new Tuple<string, EventId>(error, errorId);
			}

			// Upgrade Files Upload Settings
			var settingsFile2 = SettingsStorageFU.GetDefaultFileName();
			// A failed files-upload store does not stop startup: the file is deleted, and the
			// error is logged and written to the event log with the upgrade-db id.
			var r2 = TryUpgradeLocalStorage(settingsFile2, 4,
				new FuUpgradeStorage());
			var error2 = r2.Item1;

			if (!string.IsNullOrEmpty(error2))
			{
				IoWorker.DeleteFile(settingsFile2);
				error2 += "\r\nFiles upload settings file will be recreated.";

				_ErrorManager.AddError(ErrorSeverityType.Error, error2);
                AgentEventLog.Inst.WriteEntry(error2, System.Diagnostics.EventLogEntryType.Error, EventId.CryticalError_103_UpgradeDb);
			}

			// Upgrade Scheduled Restore Settings
			var settingsFile3 = SettingsStorageSR.GetDefaultFileName();
			// The scheduled-restore target version comes from SettingsStorageSR.CurrentVersion
			// rather than from a literal.
			var r3 = TryUpgradeLocalStorage(settingsFile3, SettingsStorageSR.CurrentVersion,
				new SrUpgradeStorage());
			var error3 = r3.Item1;

			if (!string.IsNullOrEmpty(error3))
			{
				IoWorker.DeleteFile(settingsFile3);
				error3 += "\r\nScheduled restore settings file will be recreated.";

				_ErrorManager.AddError(ErrorSeverityType.Error, error3);
                AgentEventLog.Inst.WriteEntry(error3, System.Diagnostics.EventLogEntryType.Error, EventId.CryticalError_103_UpgradeDb);
			}

			// Success is returned even when the two secondary stores failed, because only the main
			// store is allowed to halt startup.
			return new Tuple<string, EventId>(string.Empty, EventId.Unknown);
		}

		/// <summary>Returns error message if any.</summary>
		Tuple<string, EventId> TryUpgradeLocalStorage(string settingsFile, int currentSchemaVersion, IUpgradeStorage upgradeScriptStorage)
		{
			// A missing file is not upgraded and counts as success.
			if (File.Exists(settingsFile))
			{
				var upgrader = new SettingsStorageUpgrader(_ErrorManager, settingsFile, upgradeScriptStorage, currentSchemaVersion);
				var result = upgrader.TryUpgradeStructure();

				if (!string.IsNullOrEmpty(result.ErrorMessage))
				{
					// An upgrade-db failure is described as a version step; with PreviousVersion
					// 66 and 67 passed in, the text reads "from version 66 to version 67". Any
					// other code is reported as a read error that names the file.
					string message = result.ErrorCode == EventId.CryticalError_103_UpgradeDb
						? string.Format("An error occurred when updating local settings storage from version {0} to version {1}.\r\n{2}",
                            upgrader.PreviousVersion, currentSchemaVersion, result.ErrorMessage)
						: string.Format("An error occurred while reading the configuration database ({0})\r\n{1}",
                            settingsFile, result.ErrorMessage);

					return new Tuple<string, EventId>(message, result.ErrorCode);
				}

				// The success line is written only when the upgrader reports it ran and the
				// version actually rose.
				if (result.WasProceeded && currentSchemaVersion > upgrader.PreviousVersion)
					_ErrorManager.Log("Local settings storage was successfully updated from version {0} to version {1}.",
						upgrader.PreviousVersion, currentSchemaVersion);
			}

			return new Tuple<string, EventId>(string.Empty, EventId.Unknown);
		}

		protected override void OnStop()
		{
            StopService(_SystemShutdown);
		}

        private void StopService(bool shutdown)
		{
			// The core threads are stopped first, with any error only logged by TryDo, so
			// unregistering the channel and removing the key file still happen afterwards.
			if (_ServiceCore != null)
			{
				TryDo(delegate
				{
					_ServiceCore.StopAllThreads();
				});
			}

			TryUnregisterServerChannel();

			RemotingServerHelper.Inst.RemoveServerKeyFile();

			if (_ErrorManager != null)
			{
                _ErrorManager.Log("SQL Cloud Backup Agent service has been stopped.");
			}
		}

		/// <summary>
		/// Runs one step and records any exception, so the steps that follow still execute.
		/// </summary>
		private void TryDo(VoidDel del)
		{
			try
			{
				del();
			}
			catch (Exception ex)
			{
				RegisterException(ex);
			}
		}

		/// <summary>
		/// Channel is closed on Stop. Because of this socket error SocketError.AccessDenied may happen if app is not resolved and locked in the system after service was stopped.
		/// </summary>
		private void OpenChannel(int port, bool onlyLocalConnections)
		{
			// Publishes XmlServiceManager on the named channel and port, passing the local-only
			// flag through to the helper.
			RemotingServerHelper.Inst.ConfigureServer(ServerChannelName, port, typeof (XmlServiceManager), onlyLocalConnections);
		}

		private void TryUnregisterServerChannel()
		{
			try
			{
				// GetChannel returns null when nothing was registered, as after a failed
				// OpenChannel. Other errors are swallowed so shutdown carries on.
				var chan = ChannelServices.GetChannel(ServerChannelName);
				if (chan != null)
					ChannelServices.UnregisterChannel(chan);
			}
			catch
			{
			}
		}

		private void RegisterException(Exception ex)
		{
			try
			{
                // The event log entry comes first. The error is then recorded by the error manager
                // if startup got that far; otherwise a UTC-timestamped line is appended to
                // Agent.log under the local app data folder.
                AgentEventLog.Inst.WriteEntry(ErrorManager.PrepareErrorText(ex, string.Empty), System.Diagnostics.EventLogEntryType.Error, EventId.CryticalError_100_UnhandledExceptionInService);

				if (_ErrorManager != null)
				{
					_ErrorManager.AddError(ex);
				}
				else
				{
                    // FileShare.ReadWrite lets the append succeed while another writer still holds
                    // the log open.
                    using (var fs = new FileStream(Path.Combine(AppInfo.AppDataLocal, "Agent.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
					{
						using (var sw = new StreamWriter(fs))
							sw.WriteLine("{0}\t{1}", DateTime.Now.ToUniversalTime(), ErrorManager.PrepareErrorText(ex, string.Empty));
					}
				}
			}
			catch
			{
			}
		}
	}
}
