/*
 * Rounds DateTime values to quarter-hour marks, after first dropping or filling out the part below
 * a whole minute.
 */
using System;

namespace VALTEMEX.Core
{
    public static class DateTimeExtensions
    {
        public static DateTime RoundDownNearestTime(this DateTime dateTime)
        {
            dateTime = dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerMinute));
            return dateTime.AddMinutes(-(dateTime.Minute % 15));
        }

        /// <summary>
        /// Example: 10:07:30 becomes 10:08:00, then (60 - 8) % 15 = 7 more minutes give 10:15; an
        /// exact 10:15 is left unchanged.
        /// </summary>
        public static DateTime RoundUpNearestTime(this DateTime dateTime)
        {
            long remainder = dateTime.Ticks % TimeSpan.TicksPerMinute;
            if (remainder > 0)
                dateTime = dateTime.AddTicks(TimeSpan.TicksPerMinute - remainder);
            return dateTime.AddMinutes((60 - dateTime.Minute) % 15);
        }
    }
}
