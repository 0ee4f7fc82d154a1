// Part of CloudStandIn, the loopback stand-in for the vendor's cloud (see Program.cs): the versions
// it publishes. Each setup archive in <data>/updates is a published version, named after it
// (updates/2.5.1.0.zip); its build date is the file's last write time.
using System;
using System.IO;
using System.Linq;

namespace CloudStandIn
{
	internal class PublishedVersions
	{
		public readonly string Folder;

		public PublishedVersions(string dataFolder)
		{
			Folder = Path.Combine(dataFolder, "updates");
			Directory.CreateDirectory(Folder);
		}

		/// <summary>
		/// The highest published version, or null when none is.
		/// </summary>
		public Version Newest()
		{
			return Directory.GetFiles(Folder, "*.zip")
				.Select(f => Parse(Path.GetFileNameWithoutExtension(f)))
				.Where(v => v != null)
				.OrderByDescending(v => v)
				.FirstOrDefault();
		}

		public string FileOf(Version version)
		{
			return Path.Combine(Folder, version + ".zip");
		}

		/// <summary>
		/// The build date of a published version; DateTime.MinValue for one not published.
		/// </summary>
		public DateTime BuildDate(Version version)
		{
			string file = version == null ? null : FileOf(version);
			return file != null && File.Exists(file) ? File.GetLastWriteTime(file) : DateTime.MinValue;
		}

		static Version Parse(string text)
		{
			Version version;
			return Version.TryParse(text, out version) ? version : null;
		}
	}
}
