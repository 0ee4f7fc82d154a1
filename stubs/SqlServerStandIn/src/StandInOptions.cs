// Part of SqlServerStandIn, the loopback stand-in for SQL Server (see Program.cs): its command line.
using System;
using System.IO;

namespace SqlServerStandIn
{
	internal class StandInOptions
	{
		public const string Usage =
			"usage: mono SqlServerStandIn.exe [--host 127.0.0.1] [--port 14330] [--instance MSSQLSERVER]\n" +
			"       [--version 15.0.2000.5] [--data DIR] [--login sa] [--password StandIn-Pass1]";

		public string Host = "127.0.0.1";
		public int Port = 14330;
		public string InstanceName = "MSSQLSERVER";
		public Version Version = new Version(15, 0, 2000, 5);
		public string DataFolder = Path.Combine(Path.GetTempPath(), "SqlServerStandIn");
		public string Login = "sa";
		public string Password = "StandIn-Pass1";

		public static StandInOptions Parse(string[] args)
		{
			var options = new StandInOptions();
			for (int i = 0; i < args.Length; i += 2)
			{
				if (i + 1 >= args.Length)
					throw new ArgumentException("missing value after " + args[i]);
				string value = args[i + 1];
				switch (args[i])
				{
					case "--host": options.Host = value; break;
					case "--port": options.Port = int.Parse(value); break;
					case "--instance": options.InstanceName = value; break;
					case "--version": options.Version = Version.Parse(value); break;
					case "--data": options.DataFolder = Path.GetFullPath(value); break;
					case "--login": options.Login = value; break;
					case "--password": options.Password = value; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return options;
		}
	}
}
