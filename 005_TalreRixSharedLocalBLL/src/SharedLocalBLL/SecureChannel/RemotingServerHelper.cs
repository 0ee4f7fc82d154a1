using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Serialization.Formatters;

namespace TalreRix.SharedLocalBLL.SecureChannel
{
	/// <summary>
	/// Opens the agent's server channel: HTTP with the binary formatter, published at
	/// http://host:port/ObjectUri, bound to the loopback address when only local connections are
	/// allowed.
	/// </summary>
	public class RemotingServerHelper
	{
		public const string ObjectUri = "ServiceManager.rem";

		public static readonly RemotingServerHelper Inst = new RemotingServerHelper();

		private RemotingServerHelper()
		{
		}

		public void ConfigureServer(string channelName, int port, Type serviceType, bool onlyLocal)
		{
			IDictionary props = new Hashtable();
			props["name"] = channelName;
			props["port"] = port;
			props["bindTo"] = onlyLocal ? "127.0.0.1" : "0.0.0.0";
			var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
			var channel = new HttpServerChannel(props, serverProvider);
			ChannelServices.RegisterChannel(channel, false);
			// The service stays registered when the channel closes; a channel opened again in the
			// same process publishes the same object.
			foreach (var entry in RemotingConfiguration.GetRegisteredWellKnownServiceTypes())
				if (entry.ObjectUri == ObjectUri && entry.ObjectType == serviceType)
					return;
			RemotingConfiguration.RegisterWellKnownServiceType(serviceType, ObjectUri, WellKnownObjectMode.Singleton);
		}

		/// <summary>
		/// The plain HTTP channel writes no key file, so there is none to remove.
		/// </summary>
		public void RemoveServerKeyFile()
		{
		}
	}
}
