// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): its command line.
using System;
using System.IO;

namespace CloudStandIn
{
	internal class StandInOptions
	{
		public const string Usage =
			"usage: mono CloudStandIn.exe [--host 127.0.0.1] [--port 8097] [--data DIR] [--min-upload-version 0.0]";

		public string Host = "127.0.0.1";
		public int Port = 8097;
		public string DataFolder = Path.Combine(Path.GetTempPath(), "CloudStandIn");
		public Version MinUploadVersion = new Version(0, 0);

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
					case "--data": options.DataFolder = Path.GetFullPath(value); break;
					case "--min-upload-version": options.MinUploadVersion = Version.Parse(value); break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return options;
		}
	}
}
