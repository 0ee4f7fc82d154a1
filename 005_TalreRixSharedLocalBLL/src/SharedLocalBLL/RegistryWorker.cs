using System;
using Microsoft.Win32;

namespace TalreRix.SharedLocalBLL
{
	/// <summary>
	/// The GUI's values in the current user's registry (under Mono, the registry kept in files in
	/// the user's profile).
	/// </summary>
	public class RegistryWorker
	{
		public const string UserKeyPath = @"Software\TalreRix\SQL Cloud Backup";

		public static readonly RegistryWorker Instance = new RegistryWorker();

		private RegistryWorker()
		{
		}

		/// <summary>
		/// The caller disposes the key; null when the registry can't be written.
		/// </summary>
		/// <summary>
		/// The GUI's internal settings (the user's InternalVariables key), read anew each time.
		/// </summary>
		public InternalVariablesData InternalVariables
		{
			get
			{
				using (var key = GetRegistryKeyForUser("InternalVariables"))
					return new InternalVariablesData { ShowPasswords = GetBoolValue(key, "ShowPasswords", false), LoggingEnabled = GetBoolValue(key, "LoggingEnabled", false) };
			}
		}

		public class InternalVariablesData
		{
			public bool ShowPasswords;
			public bool LoggingEnabled;
		}

		public RegistryKey GetRegistryKeyForUser()
		{
			try
			{
				return Registry.CurrentUser.CreateSubKey(UserKeyPath);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// A key of its own under the user's key; null when the registry can't be written.
		/// </summary>
		public RegistryKey GetRegistryKeyForUser(string subKeyName)
		{
			try
			{
				return Registry.CurrentUser.CreateSubKey(UserKeyPath + @"\" + subKeyName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public string GetStringValue(RegistryKey key, string name, string defaultValue)
		{
			if (key == null) return defaultValue;
			var value = key.GetValue(name);
			return value == null ? defaultValue : value.ToString();
		}

		public int GetInt(RegistryKey key, string name, int defaultValue)
		{
			int result;
			return int.TryParse(GetStringValue(key, name, null), out result) ? result : defaultValue;
		}

		public bool GetBoolValue(RegistryKey key, string name, bool defaultValue)
		{
			bool result;
			return bool.TryParse(GetStringValue(key, name, null), out result) ? result : defaultValue;
		}

		public void SetValue(RegistryKey key, string name, object value)
		{
			if (key != null)
				key.SetValue(name, value);
		}
	}
}
