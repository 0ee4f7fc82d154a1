using System;
using System.Globalization;

namespace TalreRix.GuiTool.Utils
{
    /// <summary>
    /// Dates, sizes and ratios as the lists show them.
    /// </summary>
    internal static class DataFormater
    {
        private static readonly string[] SizeUnits = { "bytes", "KB", "MB", "GB", "TB" };

        public static string GetFormatDate(DateTime date)
        {
            return date.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 1536 gives "1.5 KB"; below a kilobyte the bytes are shown as they are.
        /// </summary>
        public static string GetFormatSize(long size)
        {
            int unit;
            double value = InUnit(size, out unit);
            return unit == 0
                ? string.Format("{0} {1}", size, SizeUnits[0])
                : string.Format("{0:0.##} {1}", value, SizeUnits[unit]);
        }

        /// <summary>
        /// The size in its unit, rounded to a whole number: 26843545600 gives "25 GB".
        /// </summary>
        public static string GetFormatSizeWithRound(long size)
        {
            int unit;
            double value = InUnit(size, out unit);
            return string.Format("{0:0} {1}", value, SizeUnits[unit]);
        }

        /// <summary>
        /// The size in the largest unit (of SizeUnits) it reaches.
        /// </summary>
        private static double InUnit(long size, out int unit)
        {
            double value = size;
            unit = 0;
            while (Math.Abs(value) >= 1024 && unit < SizeUnits.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value;
        }

        /// <summary>
        /// "2 h 5 min", "5 min 3 s" or "3 s"; a negative span reads as 0 s.
        /// </summary>
        public static string GetFormatRemainingTime(TimeSpan time)
        {
            if (time < TimeSpan.Zero)
                time = TimeSpan.Zero;
            if (time.TotalHours >= 1)
                return string.Format("{0} h {1} min", (int)time.TotalHours, time.Minutes);
            if (time.TotalMinutes >= 1)
                return string.Format("{0} min {1} s", time.Minutes, time.Seconds);
            return string.Format("{0} s", time.Seconds);
        }

        /// <summary>
        /// How much of the original size the stored file takes, in percent; 0 for an empty backup.
        /// </summary>
        public static double GetRatio(long storedSize, long originalSize)
        {
            return originalSize <= 0 ? 0 : 100.0 * storedSize / originalSize;
        }

        public static string GetFormatRatio(long storedSize, long originalSize)
        {
            return string.Format("{0:0}%", GetRatio(storedSize, originalSize));
        }
    }
}
