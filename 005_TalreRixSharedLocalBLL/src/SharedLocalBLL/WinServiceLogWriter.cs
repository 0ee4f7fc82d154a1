/*
 * Appends one line per error or log call to a text file: OnError prefixes the severity, then both
 * go through Write, which locks, recreates the folder and opens the file anew for each line.
 */
using System;
using System.IO;
using TalreRix.RepositoryBLL.Interfaces;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// Appends errors and log lines, stamped in UTC, to a text file; writes nothing while
	/// Enabled is false.
	/// </summary>
	public class WinServiceLogWriter : IErrorListener
	{
		private readonly object _Lock = new object();

		public string FileName { get; private set; }

		public bool Enabled { get; set; }

		public WinServiceLogWriter(string folder, string file)
		{
			FileName = Path.Combine(folder, file);
			Enabled = true;
		}

		public void OnError(ErrorSeverityType severity, string text, Exception exception)
		{
			Write(severity + ": " + text);
		}

		public void OnLog(string text)
		{
			Write(text);
		}

		private void Write(string text)
		{
			// Read outside the lock, so a line already being written still completes after Enabled
			// turns false.
			if (!Enabled)
				return;
			lock (_Lock)
			{
				// Created on every write, so logging goes on even if the folder is deleted
				// meanwhile.
				Directory.CreateDirectory(Path.GetDirectoryName(FileName));
				using (var fs = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
				using (var sw = new StreamWriter(fs))
					sw.WriteLine("{0}\t{1}", DateTime.Now.ToUniversalTime(), text);
			}
		}
	}
}
