using System;

namespace TalreRix.GuiTool.Wizards.Scheduler
{
	/// <summary>
	/// One backup type of the Schedule page: the full backup runs at StartTime on the days of
	/// DaysFrequency (a DayOfWeekUtils mask) and, when Enabled, again every Frequency Measure; a
	/// differential or log backup, when Enabled, every Frequency Measure after the full.
	/// </summary>
	internal class Schedule
	{
		public bool Enabled;

		public int? Frequency;

		public FrequencyMeasure Measure;

		public TimeSpan? StartTime;

		public byte DaysFrequency;

		public DateTime LastRunUtc;

		public static string FrequencyMeasureToString(FrequencyMeasure measure)
		{
			return measure == FrequencyMeasure.NoSet ? string.Empty : measure.ToString().ToLowerInvariant();
		}
	}
}
