using System;
using System.Globalization;

namespace TalreRix.AgentBLL.DAL
{
	/// <summary>
	/// One typed option of the configuration. A bool is stored as "1" or "0" and read as true
	/// from "1" or "true".
	/// </summary>
	public class ConfigItem<T>
	{
		private readonly ConfigurationItems _Owner;
		private readonly T _DefaultValue;

		public readonly int Id;

		public ConfigItem(ConfigurationItems owner, int id, T defaultValue)
		{
			_Owner = owner;
			Id = id;
			_DefaultValue = defaultValue;
		}

		/// <summary>
		/// The default when the option has never been set.
		/// </summary>
		public T GetValue()
		{
			var text = _Owner.GetOption(Id);
			if (text == null)
				return _DefaultValue;
			if (typeof(T) == typeof(Guid))
				return (T)(object)new Guid(text);
			if (typeof(T) == typeof(bool))
				return (T)(object)(text == "1" || string.Compare(text, "true", StringComparison.OrdinalIgnoreCase) == 0);
			return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
		}

		public void SetValue(T value)
		{
			var text = value is bool ? ((bool)(object)value ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
			_Owner.SetOption(Id, text);
		}
	}
}
