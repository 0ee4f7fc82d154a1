// SqlServerStandIn: a stand-in for Microsoft SQL Server, which cannot run on these machines.
// It is a loopback TDS server that System.Data.SqlClient (Mono's managed client, TDS 7.4, no
// encryption) logs into with a SQL login, and it answers the statements that this project sends,
// computed from its own state: one instance (name and version from the command line), a catalogue
// of databases kept in a data folder, and the stored procedures installed into it. It is no engine:
// statements that no caller sends are refused with an error that says so.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			StandInOptions options;
			try
			{
				options = StandInOptions.Parse(args);
			}
			catch (ArgumentException exc)
			{
				Console.Error.WriteLine(exc.Message);
				Console.Error.WriteLine(StandInOptions.Usage);
				return 2;
			}

			var instance = new Instance(options);
			var listener = new TcpListener(IPAddress.Parse(options.Host), options.Port);
			listener.Start();
			Console.WriteLine("SqlServerStandIn: instance {0} (version {1}) on {2},{3}, data folder {4}",
				instance.ServerName, instance.Version, options.Host, options.Port, instance.DataFolder);

			int spid = 51;
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				var connection = new TdsConnection(client, instance, spid++);
				new Thread(connection.Run) { IsBackground = true }.Start();
			}
		}
	}
}
