using System;
using System.IO;
using System.Text;
using TalreRix.RepositoryBLL;
using TalreRix.StorageSharedTypes;

namespace TalreRix.SharedLocalBLL.BackupDB
{
	/// <summary>
	/// Backup file names from a template: %SERVER%, %DATABASE%, %TYPE%, %DATE% (yyyy-MM-dd),
	/// %TIME% (HHmmss), %AGENT% (the agent's machine), %USER% (the account the program runs
	/// as) and any other %NAME% from the environment. A substituted value loses the characters a
	/// file name can't hold.
	/// </summary>
	public static class StorageFileNameGenerator
	{
		/// <summary>
		/// Every revision of a database goes to one file.
		/// </summary>
		public const string StandardTemplate = "%SERVER%_%DATABASE%_%DATE%_%TIME%";

		/// <summary>
		/// Each backup type goes to files of its own.
		/// </summary>
		public const string StandardTemplateWithType = "%SERVER%_%DATABASE%_%TYPE%_%DATE%_%TIME%";

		/// <summary>
		/// The backup type's word in file names; the storage type does not change it.
		/// </summary>
		public static string BackupTypeToShortString(RevBackupType backupType, RevStorageType storageType)
		{
			switch (backupType)
			{
				case RevBackupType.Differential:
					return "Diff";
				case RevBackupType.TransactionLog:
					return "Log";
				default:
					return "Full";
			}
		}

		/// <summary>
		/// The template with its substitutions made; addExtension appends .talrerix to a name
		/// that has no extension.
		/// </summary>
		public static string GetFileNameWithTemplate(string instance, string database, string backupType, string template, DateTime date, bool addExtension)
		{
			var name = new StringBuilder(template)
				.Replace("%SERVER%", ToFileNamePart(instance))
				.Replace("%DATABASE%", ToFileNamePart(database))
				.Replace("%TYPE%", ToFileNamePart(backupType))
				.Replace("%DATE%", date.ToString("yyyy-MM-dd"))
				.Replace("%TIME%", date.ToString("HHmmss"))
				.Replace("%AGENT%", ToFileNamePart(Environment.MachineName))
				.Replace("%USER%", ToFileNamePart(Environment.UserName))
				.ToString();
			name = Environment.ExpandEnvironmentVariables(name);
			if (addExtension && string.IsNullOrEmpty(Path.GetExtension(name)))
				name += "." + StorageFile.Extension;
			return name;
		}

		/// <summary>
		/// One line a substitution, for a tooltip: the standard ones and those the flags add.
		/// </summary>
		public static string GetTemplateTooltip(TemplateFlags flags)
		{
			var text = new StringBuilder()
				.AppendLine("%SERVER% - the SQL Server's name")
				.AppendLine("%DATABASE% - the database's name")
				.AppendLine("%TYPE% - the backup type (Full, Diff, Log)")
				.AppendLine("%DATE% - the backup's date (yyyy-MM-dd)")
				.Append("%TIME% - the backup's time (HHmmss)");
			if ((flags & TemplateFlags.AgentMachineName) != 0)
				text.AppendLine().Append("%AGENT% - the name of the agent's computer");
			if ((flags & TemplateFlags.AccountUserName) != 0)
				text.AppendLine().Append("%USER% - the user name the program runs as");
			if ((flags & TemplateFlags.UserVariable) != 0)
				text.AppendLine().Append("%NAME% - the environment variable NAME");
			return text.ToString();
		}

		private static string ToFileNamePart(string value)
		{
			var part = new StringBuilder(value ?? string.Empty);
			foreach (char c in Path.GetInvalidFileNameChars())
				part.Replace(c, '_');
			return part.Replace('\\', '_').Replace('/', '_').Replace(':', '_').Replace(',', '_').ToString();
		}
	}
}
