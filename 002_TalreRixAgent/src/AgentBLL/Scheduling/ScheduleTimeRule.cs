using System;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.AgentBLL.Scheduling
{
	/// <summary>
	/// When a schedule runs next, in the agent's local time: at its start time on each of its
	/// weekdays (every day when it names none) and, with a frequency in minutes or hours, every
	/// Frequency of them after the start time until the day ends; with a frequency in days, at
	/// the start time of every Frequency-th day (counted from 1 January 2000).
	/// </summary>
	public static class ScheduleTimeRule
	{
		/// <summary>
		/// Measures as the schedule wizard numbers them (FrequencyMeasure).
		/// </summary>
		public const int Minutes = 0, Hours = 1, Days = 2;

		private static readonly DateTime DaysOrigin = new DateTime(2000, 1, 1);

		/// <summary>
		/// The first run after the given local time; DateTime.MinValue when its weekdays and its
		/// days' frequency never meet.
		/// </summary>
		public static DateTime GetNextRun(ScheduleInfo schedule, DateTime afterLocal)
		{
			var start = new TimeSpan(schedule.StartTimeTicks);
			TimeSpan step = TimeSpan.Zero;
			if (schedule.Frequency > 0 && schedule.Measure == Minutes)
				step = TimeSpan.FromMinutes(schedule.Frequency);
			else if (schedule.Frequency > 0 && schedule.Measure == Hours)
				step = TimeSpan.FromHours(schedule.Frequency);
			int period = 7 * (schedule.Frequency > 0 && schedule.Measure == Days ? schedule.Frequency : 1);
			for (var day = afterLocal.Date; day <= afterLocal.Date.AddDays(period); day = day.AddDays(1))
			{
				if (schedule.DaysOfWeek != 0 && (schedule.DaysOfWeek & DayOfWeekUtils.DayOfWeekToByte(day.DayOfWeek)) == 0)
					continue;
				if (schedule.Frequency > 0 && schedule.Measure == Days && (day - DaysOrigin).Days % schedule.Frequency != 0)
					continue;
				var run = day + start;
				if (run > afterLocal)
					return run;
				if (step == TimeSpan.Zero)
					continue;
				// The first step after afterLocal, if the day still holds it.
				run += TimeSpan.FromTicks(((afterLocal - run).Ticks / step.Ticks + 1) * step.Ticks);
				if (run < day.AddDays(1))
					return run;
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Sets the next run of each enabled schedule of the group after the given UTC time.
		/// </summary>
		public static void SetNextRuns(ScheduleGroup group, DateTime afterUtc)
		{
			foreach (var schedule in group.Schedules)
			{
				var next = schedule.Enabled ? GetNextRun(schedule, afterUtc.ToLocalTime()) : DateTime.MinValue;
				schedule.NextRunUtc = next == DateTime.MinValue ? next : next.ToUniversalTime();
			}
		}
	}
}
