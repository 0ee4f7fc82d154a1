using System;
using System.Collections.Generic;

namespace TalreRix.SharedLocalBLL.Utils
{
	/// <summary>
	/// Weekdays as a bit mask: bit n is (DayOfWeek)n, Sunday the lowest bit.
	/// </summary>
	public static class DayOfWeekUtils
	{
		public static byte DayOfWeekToByte(DayOfWeek day)
		{
			return (byte)(1 << (int)day);
		}

		public static DayOfWeek[] DaysOfWeekFromByte(byte mask)
		{
			var days = new List<DayOfWeek>();
			foreach (DayOfWeek day in GetListDayOfWeek())
				if ((mask & DayOfWeekToByte(day)) != 0)
					days.Add(day);
			return days.ToArray();
		}

		public static byte IncludeDay(byte mask, DayOfWeek day)
		{
			return (byte)(mask | DayOfWeekToByte(day));
		}

		public static byte ExcludeDay(byte mask, DayOfWeek day)
		{
			return (byte)(mask & ~DayOfWeekToByte(day));
		}

		/// <summary>
		/// "day" for every day (all seven or none), else the days, ", "-separated.
		/// </summary>
		public static string GetDaysPeriodText(byte mask)
		{
			var days = DaysOfWeekFromByte(mask);
			if (days.Length == 0 || days.Length == 7)
				return "day";
			return string.Join(", ", Array.ConvertAll(days, x => x.ToString()));
		}

		/// <summary>
		/// The weekdays from Monday to Sunday.
		/// </summary>
		public static DayOfWeek[] GetListDayOfWeek()
		{
			return new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };
		}
	}
}
