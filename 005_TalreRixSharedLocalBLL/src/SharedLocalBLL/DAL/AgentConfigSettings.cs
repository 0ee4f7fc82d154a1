using System;
using System.IO;
using System.Xml.Serialization;
using TalreRix.RepositoryBLL;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// The agent's connection settings. They are kept as XML in the data folder, where the agent
	/// reads them at start and a local client can read them too.
	/// </summary>
	[Serializable]
	public class AgentConfigSettings
	{
		public const int DefaultPort = 18095;

		public int Port { get; set; }

		public bool OnlyLocalConnection { get; set; }

		public bool NeedAddExceptionToFirewall { get; set; }

		public AgentConfigSettings()
		{
			Port = DefaultPort;
			OnlyLocalConnection = true;
		}

		public static string GetDefaultFileName()
		{
			return Path.Combine(RepositoryBLL.AppInfo.AppDataLocal, "AgentConfig.xml");
		}

		/// <summary>
		/// A missing file gives the defaults.
		/// </summary>
		public static AgentConfigSettings Load(string fileName)
		{
			if (!File.Exists(fileName))
				return new AgentConfigSettings();
			using (var stream = File.OpenRead(fileName))
				return (AgentConfigSettings)new XmlSerializer(typeof(AgentConfigSettings)).Deserialize(stream);
		}

		public void Save(string fileName)
		{
			var settings = new AgentConfigSettings
			{
				Port = Port,
				OnlyLocalConnection = OnlyLocalConnection,
				NeedAddExceptionToFirewall = NeedAddExceptionToFirewall
			};
			using (var stream = File.Create(fileName))
				new XmlSerializer(typeof(AgentConfigSettings)).Serialize(stream, settings);
		}
	}
}
