/*
 * Quarter-hour rounding for TimeSpan values, built on small helpers that add minutes, hours or
 * seconds. Only the Minutes component picks the branch, so negative spans, whose components are
 * negative, pass through the minute step unchanged.
 */
using System;
namespace VALTEMEX.Core
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Unlike the DateTime version, seconds are kept here: 1:52:30 becomes 1:45:30.
        /// </summary>
        public static TimeSpan RoundDownNearestTime(this TimeSpan timeSpan)
        {
            if (timeSpan.Minutes >= 45)
                return timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(45);
            if (timeSpan.Minutes >= 30) 
                return timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(30);
            if (timeSpan.Minutes >= 15)
                return timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(15);
            if (timeSpan.Minutes > 0)
                return timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(0);
            
            return timeSpan;
        }

        public static TimeSpan RoundUpNearestTime(this TimeSpan timeSpan)
        {
            if (timeSpan.Minutes > 45)
                timeSpan = timeSpan.AddHours(1).AddMinutes(-1 * timeSpan.Minutes);
            else if (timeSpan.Minutes > 30)
                timeSpan = timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(45);
            else if (timeSpan.Minutes > 15)
                timeSpan = timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(30);
            else if (timeSpan.Minutes > 0)
                timeSpan = timeSpan.AddMinutes(-1 * timeSpan.Minutes).AddMinutes(15);
            
            // Seconds are cut after the minute step rather than rounded up. So 1:46:20 becomes
            // 2:00:20 and then 2:00:00, while 1:45:30 becomes 1:45:00. Milliseconds are left in
            // place.
            return timeSpan.RemoveSeconds(-1 * timeSpan.Seconds);
        }

        public static TimeSpan AddMinutes(this TimeSpan timeSpan, int minutes)
        {
            return timeSpan.Add(new TimeSpan(0, 0, minutes, 0));
        }

        public static TimeSpan AddHours(this TimeSpan timeSpan, int hours)
        {
            return timeSpan.Add(new TimeSpan(0, hours, 0, 0));
        }

        /// <summary>
        /// This adds the given number of seconds, so callers pass a negative count to remove them.
        /// </summary>
        public static TimeSpan RemoveSeconds(this TimeSpan timeSpan, int seconds)
        {
            return timeSpan.Add(new TimeSpan(0, 0, 0, seconds));
        }
    }
}
