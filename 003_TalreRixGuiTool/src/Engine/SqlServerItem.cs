/*
 * Holds the state of one SQL Server entry in the GUI: its server info, the agent wrapper, version,
 * error flags and a detail-extraction thread. It builds the entry's label from the display name
 * plus a status text. That text comes from the agent's presence, its error text and its status,
 * checked in that order.
 */
using System;
using System.Threading;
using TalreRix.GuiTool.SqlServerInteroperating;
using TalreRix.SharedLocalBLL.DAL;

namespace TalreRix.GuiTool.Engine
{
	public class SqlServerItem
	{
		private SqlServerInfo _SqlServerInfo;
		public AgentWrapper Agent;
		public SpSetVersion Version;
		public AgentConnectionMsgType ErrorType;
		public Thread ThreadDetailsExtraction;
		public int DotCount;

		public SqlServerInfo SqlServerInfo
		{
			get { return _SqlServerInfo; }
			set
			{
				// Rejects null, so together with the constructor's default instance the property
				// stays non-null.
				if ( value == null )
				{
					throw new NullReferenceException();
				}
				_SqlServerInfo = value;
			}
		}

		public bool CanExecuteQueries()
		{
			// A missing agent counts as unable to run queries, the same as one that reports it
			// cannot.
			if ( Agent == null || !Agent.CanExecuteQueries() )
				return false;
			return true;
		}

		public string GetNodeText()
		{
			return string.Format( "{0} {1}", SqlServerInfo.DisplayName, StatusString );
		}

		public string StatusString
		{
			get
			{
				// A missing agent is shown with the same text as AgentStatus.Connecting.
				if ( Agent == null )
				{
					return "(connecting...)";
				}

				// Error text takes precedence over status, so an Active agent with any ErrorText
				// still shows "(failed)".
				if ( !string.IsNullOrEmpty( Agent.ErrorText ) )
				{
					return "(failed)";
				}

				switch ( Agent.Status )
				{
					case AgentStatus.Connecting:
						return "(connecting...)";
					case AgentStatus.Starting:
						return "(starting...)";
					case AgentStatus.Stopping:
						return "(stopping...)";
					case AgentStatus.Stopped:
						return "(agent is stopped)";
					case AgentStatus.NotInstalled:
						return "(agent is not installed)";
					case AgentStatus.NotActivated:
						return "(not activated)";
					case AgentStatus.Deactivated:
						return "(deactivated)";
					case AgentStatus.AccountIsBlocked:
						return "(account blocked)";
					case AgentStatus.Active:
						return "(active)";
					case AgentStatus.OnMaintanance:
						return "(updating...)";
					case AgentStatus.Failed:
						return "(failed)";

					default:
						// Any status not listed throws, with its numeric value as the message.
						throw new NotSupportedException( ( (int)Agent.Status ).ToString() );
				}
			}
		}

		public SqlServerItem()
		{
			_SqlServerInfo = new SqlServerInfo();
		}

		internal bool HasErrorType( AgentConnectionMsgType errorType )
		{
			// Flag test: true if any bit is shared; e.g. ErrorType 6 with errorType 2 gives 2, so
			// true, while errorType 0 always gives false.
			return ( ( ErrorType & errorType ) != 0 );
		}

		public ScheduleGroup[] ScheduledBackupTasks
		{ get; set; }

		public ScheduledRestoreTaskWithDetails[] ScheduledRestoringTasks
		{ get; set; }

		public override string ToString()
		{
			if ( SqlServerInfo == null )
				return string.Empty;
			return SqlServerInfo.Name;
		}
	}
}
