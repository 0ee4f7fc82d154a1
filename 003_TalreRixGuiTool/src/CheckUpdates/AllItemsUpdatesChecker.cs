/*
 * Works out which installed components, the management console and the agents, are older than the
 * newest agent version, and builds a row and a summary text for each. SetVersions must be called
 * first: it sorts the components by version so that CheckUpdates asks the checker once per
 * distinct version, oldest first. The checker is asked again only while the versions checked so
 * far cannot upload revisions. The rows, the summary and the latest version info are kept for
 * GetResults, GetSummary and NewVersionInfo.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using CloudBLL.BLL;

namespace TalreRix.GuiTool.CheckUpdates
{
	/// <summary>
	/// One row of the update list, for a component older than the new agent version.
	/// </summary>
	public class UpdateInfoItem
	{
		public string Host;
		public string Title;
		public string Description;
		public bool CanUploadRevisions;
		public bool IsRemote;
		public string InstalledVersion;
	}

	public class Component2Version : IComparable
	{
		public string Host;
		public Version Version;
		public bool IsRemote;
		public Engine.AgentWrapper Agent;

		public static Component2Version CreateForAgent(Engine.AgentWrapper agent)
		{
			// An agent on the local server counts as not remote.
			return new Component2Version { Agent = agent, Host = agent.Host, IsRemote = !agent.IsLocalServer, Version = new Version(agent.Versions.Version) };
		}

		public static Component2Version CreateForConsole()
		{
			// No host and not remote: CheckUpdates treats this item as the console.
			return new Component2Version { Version = new Version(SharedLocalBLL.AppInfo.Version), IsRemote = false };
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			Component2Version o = (Component2Version)obj;
			// Version first, then host, so equal versions end up next to each other after sorting.
			int r = this.Version.CompareTo(o.Version);
			if (r == 0)
				r = string.Compare(this.Host, o.Host);

			return r;
		}

		#endregion
	}


	public class AllItemsUpdatesChecker
	{
		readonly IUpdatesChecker _Checker;
		Component2Version[] Items;
		string _Summary;

		List<UpdateInfoItem> _Results;

		public NewVersionInfo NewVersionInfo { get; private set; }

		public AllItemsUpdatesChecker(IUpdatesChecker checker)
		{
			this._Checker = checker;
		}

		public void SetVersions(List<Component2Version> products)
		{
			Items = products.ToArray();
			Array.Sort(Items);
		}

		public CheckUpdateResponse CheckUpdates()
		{
			CheckUpdateResponse res = null;
			NewVersionInfo ver = null;

			string localSummary = string.Empty;
			string remoteSummary = string.Empty;

			Version newAgentVer = null;

			_Results = new List<UpdateInfoItem>();
			UpdateInfoItem itmConsole = null, itmAgent = null;
			for (int i = 0; i < Items.Length; i++)
			{
				Component2Version item = Items[i];
				// Example: versions 1.0 (A), 1.0 (B), 2.0. The checker is asked at i=0; i=1 has
				// the same version and reuses that answer.
				if (i == 0 || Items[i].Version != Items[i - 1].Version)
				{
					// Once an older version may upload revisions, newer versions reuse its info
					// without asking again.
					if (ver == null || !ver.CanUploadRevisions)
					{
						res = _Checker.CheckForVersion(item.Agent, item.Version.ToString());
						// A failed check returns at once, so summary and NewVersionInfo keep the
						// values from any earlier call.
						if (res.Type == ResultType.Fail)
							return res;

						ver = res.VersionInfo;
						// The new agent version comes from the first response only.
						if (newAgentVer == null)
							newAgentVer = new Version(ver.NewAgentVersion);
					}
				}

				// Components already at or above the new version get no row.
				if (newAgentVer <= item.Version)
					continue;


				if (!item.IsRemote && string.IsNullOrEmpty(item.Host))
				{
					// Each console item overwrites this summary, unlike the agent summaries, which
					// are appended.
					localSummary = string.Format("A new version of the {0} (released on {2}) is available. Click \"Install now\" to download and install the {0} {1}.",
						SharedLocalBLL.AppInfo.Name, ver.NewAgentVersion, ver.NewAgentVersionBuildDate.ToShortDateString());

					itmConsole = new UpdateInfoItem
					{
						CanUploadRevisions = true,
						Description = string.Format("{0} Management Console имеет версию {1}. Вы можете обновить ее до версии {2} (released on {3})", 
							SharedLocalBLL.AppInfo.Name, item.Version, ver.NewAgentVersion, ver.NewAgentVersionBuildDate.ToShortDateString()),
						Host = string.Empty,
						Title = "Management Console",
						IsRemote = item.IsRemote,
						InstalledVersion = item.Version.ToString()
					};
					_Results.Add(itmConsole);
				}
				else
				{
					itmAgent = new UpdateInfoItem
					{
						CanUploadRevisions = ver.CanUploadRevisions,
						Description = string.Format("Агент на сервере {0} имеет версию {1}, Вы можете обновить ее до {2}.", item.Host, item.Version, newAgentVer),
						Host = item.Host,
						Title = "Agent on " + item.Host,
						IsRemote = item.IsRemote,
						InstalledVersion = item.Version.ToString()
					};
					if (!ver.CanUploadRevisions)
					{
						itmAgent.Description += "\r\nWe strongly recommend to install the new version of the software, because you cannot upload database backups to the Cloud Storage with this version.";
					}
					remoteSummary += itmAgent.Description + Environment.NewLine;
					_Results.Add(itmAgent);
				}
			}

			// Local rows come first, then rows sorted by host.
			_Results.Sort(CompareUpdateInfoItem);

			if (localSummary.Length > 0)
				localSummary += Environment.NewLine;

			_Summary = localSummary + remoteSummary;
			this.NewVersionInfo = ver;
			// The last response returned may belong to an older version than the newest item.
			return res;
		}

		int CompareUpdateInfoItem(UpdateInfoItem x, UpdateInfoItem y)
		{
			if (x.IsRemote != y.IsRemote)
				return x.IsRemote ? 1 : -1;

			return string.Compare(x.Host, y.Host);
		}

		public string GetSummary()
		{
			return this._Summary;
		}

		public List<UpdateInfoItem> GetResults()
		{
			return _Results;
		}
	}
}
