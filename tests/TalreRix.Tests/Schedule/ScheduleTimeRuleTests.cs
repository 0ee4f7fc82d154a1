using System;
using TalreRix.AgentBLL.Scheduling;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.Utils;
using Xunit;

namespace TalreRix.Tests.Schedule
{
	/// <summary>
	/// When a schedule runs next (local times; 2026-12-14 is a Monday).
	/// </summary>
	public class ScheduleTimeRuleTests
	{
		static readonly DateTime Monday = new DateTime(2026, 12, 14);

		[Theory]
		// Once a day at 10:00: later today, else tomorrow.
		[InlineData(0, 0, 0, "09:00", "2026-12-14 10:00")]
		[InlineData(0, 0, 0, "10:00", "2026-12-15 10:00")]
		// Every 7 minutes from 10:00: the next step, not past the day's end.
		[InlineData(7, ScheduleTimeRule.Minutes, 0, "10:15", "2026-12-14 10:21")]
		[InlineData(7, ScheduleTimeRule.Minutes, 0, "23:58", "2026-12-15 10:00")]
		// Every 5 hours from 10:00: 15:00, 20:00.
		[InlineData(5, ScheduleTimeRule.Hours, 0, "15:00", "2026-12-14 20:00")]
		// On Wednesdays and Fridays only.
		[InlineData(0, 0, (1 << 3) | (1 << 5), "11:00", "2026-12-16 10:00")]
		[InlineData(0, 0, (1 << 3) | (1 << 5), "2026-12-16 10:30", "2026-12-18 10:00")]
		// Every 3 days (counted from 2000-01-01; 2026-12-14 is day 9844, 9846 the next multiple of 3).
		[InlineData(3, ScheduleTimeRule.Days, 0, "11:00", "2026-12-16 10:00")]
		public void TheNextRunFollowsTheStartTimeTheFrequencyAndTheWeekdays(int frequency, int measure, int days, string after, string expected)
		{
			var schedule = new ScheduleInfo { Enabled = true, Frequency = frequency, Measure = measure, DaysOfWeek = (byte)days, StartTimeTicks = TimeSpan.FromHours(10).Ticks };
			var afterLocal = after.Length == 5 ? Monday.Add(TimeSpan.Parse(after)) : DateTime.Parse(after);
			Assert.Equal(DateTime.Parse(expected), ScheduleTimeRule.GetNextRun(schedule, afterLocal));
		}

		/// <summary>
		/// Every 7 days on a weekday that never falls on one of them: no run, no endless search.
		/// </summary>
		[Fact]
		public void WeekdaysThatTheDaysFrequencyNeverMeetsGiveNoRun()
		{
			var monday = DayOfWeekUtils.DayOfWeekToByte(DayOfWeek.Monday);
			var schedule = new ScheduleInfo { Enabled = true, Frequency = 7, Measure = ScheduleTimeRule.Days, DaysOfWeek = monday };
			var dayOfCycle = Monday.AddDays(-((Monday - new DateTime(2000, 1, 1)).Days % 7));
			Assert.NotEqual(DayOfWeek.Monday, dayOfCycle.DayOfWeek);
			Assert.Equal(DateTime.MinValue, ScheduleTimeRule.GetNextRun(schedule, Monday));
		}
	}
}
