/*
 * Shifts TimeSpan values by whole minutes or hours and rounds them to quarter-hour marks, looking
 * only at the Minutes component.
 */
using System;

namespace VALTEMEX.Core
{
   public static class TimeSpanExtensions
    {
        /// <summary>
        /// Seconds are kept, so 1:07:30 becomes 1:00:30.
        /// </summary>
        public static TimeSpan RoundDownNearestTime(this TimeSpan timeSpan)
        {
            return AddMinutes(timeSpan, -(timeSpan.Minutes % 15));
        }
        
        /// <summary>
        /// Example: 1:07 gains (60 - 7) % 15 = 8 minutes and reaches 1:15; at 1:00, 60 % 15 = 0
        /// leaves it unchanged.
        /// </summary>
        public static TimeSpan RoundUpNearestTime(this TimeSpan timeSpan)
        {
            return AddMinutes(timeSpan, (60 - timeSpan.Minutes) % 15);
        }

        public static TimeSpan AddMinutes(this TimeSpan timeSpan, int minutes)
        {
            return timeSpan.Add(new TimeSpan(0, 0, minutes, 0));
        }


        public static TimeSpan AddHours(this TimeSpan timeSpan, int hours)
        {
            return timeSpan.Add(new TimeSpan(0, hours, 0, 0));
        }

        public static TimeSpan RemoveSeconds(this TimeSpan timeSpan, int seconds)
        {
            return timeSpan.Add(new TimeSpan(0, 0, 0, seconds));
        }
    }
}
