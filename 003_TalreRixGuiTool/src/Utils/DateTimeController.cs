using System;
using System.Globalization;

namespace TalreRix.GuiTool.Utils
{
	/// <summary>
	/// A local date and time as the summaries write it.
	/// </summary>
	internal class DateTimeController
	{
		private readonly DateTime _Value;

		public DateTimeController(DateTime localTime)
		{
			_Value = localTime;
		}

		/// <summary>
		/// The long date and the short time of the user's culture.
		/// </summary>
		public string ToLongString()
		{
			return _Value.ToString("D", CultureInfo.CurrentCulture) + " " + _Value.ToString("t", CultureInfo.CurrentCulture);
		}
	}
}
