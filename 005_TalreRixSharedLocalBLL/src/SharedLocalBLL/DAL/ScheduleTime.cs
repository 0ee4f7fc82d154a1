using System;
using System.Xml.Serialization;
using TalreRix.SharedLocalBLL.Utils;

namespace TalreRix.SharedLocalBLL.DAL
{
	/// <summary>
	/// A time of day on the weekdays of a DayOfWeekUtils mask, kept as XML.
	/// </summary>
	public class ScheduleTime
	{
		[XmlIgnore]
		public TimeSpan Time;

		public byte DaysOfWeek;

		/// <summary>
		/// Time in XML, as its ticks (XmlSerializer writes no TimeSpan).
		/// </summary>
		public long TimeTicks
		{
			get { return Time.Ticks; }
			set { Time = new TimeSpan(value); }
		}

		public string ToXml()
		{
			return XmlText.ToXml(this);
		}

		public static ScheduleTime LoadFromXml(string xml)
		{
			return XmlText.FromXml<ScheduleTime>(xml);
		}
	}
}
